-- The user profiles of the login screen (clsDB.UserData, CheckUser, AddUser, updateUser, DelUser).
CREATE DATABASE IF NOT EXISTS zenvatogh615 CHARACTER SET utf8mb4;
CREATE TABLE IF NOT EXISTS zenvatogh615.tbllogin (
    id INT AUTO_INCREMENT PRIMARY KEY,
    UserName VARCHAR(50) NOT NULL
) CHARACTER SET utf8mb4;
