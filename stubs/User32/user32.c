/*
 * Stand-in for the one User32.dll call of the program, SendMessage, which Mono on Linux lacks.
 * App.config maps User32.dll to this library. CurveCompare sends TVM_SETITEM to set a tree item's
 * state image (it hides the check boxes of the year, month and day nodes); this keeps the states
 * that TVM_SETITEM sets and gives them back for TVM_GETITEM, which the tree view stand-in
 * (stubs/CodersLab) asks before it draws or ticks a check box.
 */
typedef struct
{
    int mask;
    void *hItem;
    int state;
    int stateMask;
} TVITEM;

#define TVIF_STATE 0x8
#define TVM_GETITEM 0x113E
#define TVM_SETITEM 0x113F
#define MAX_ITEMS 4096
#define DEFAULT_STATE 0x1000    /* state image 1: an unticked check box */

static void *items[MAX_ITEMS];
static int states[MAX_ITEMS];
static int count;

static int find(void *hItem)
{
    for (int i = 0; i < count; i++)
        if (items[i] == hItem)
            return i;
    return -1;
}

int SendMessage(void *hwnd, int msg, void *wParam, TVITEM *item)
{
    int i;
    if (!(item->mask & TVIF_STATE))
        return 0;
    i = find(item->hItem);
    if (msg == TVM_SETITEM)
    {
        if (i < 0)
        {
            if (count == MAX_ITEMS)
                return 0;
            i = count++;
            items[i] = item->hItem;
            states[i] = DEFAULT_STATE;
        }
        states[i] = (states[i] & ~item->stateMask) | (item->state & item->stateMask);
        return 1;
    }
    if (msg == TVM_GETITEM)
    {
        item->state = (item->state & ~item->stateMask) | ((i < 0 ? DEFAULT_STATE : states[i]) & item->stateMask);
        return 1;
    }
    return 0;
}
