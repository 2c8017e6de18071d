#!/usr/bin/env python3
"""Stand-in for the GPS sports watch (models 505, 625, 625XT, 580P, 580B, 1000) on a serial line.

It opens a pseudo-terminal, makes its slave side visible as a serial port through symlinks
(--link, e.g. /dev/ttyUSB0 and <exe folder>/COM0) and answers the program's commands in the
byte layout of the model it is started as, from its own state: a profile, a few training
records it generates for today, and whatever the program uploads, deletes or flashes.

    python3 watch.py --model {505|625|625XT|580P|580B|1000} [--link PATH]... [--state FILE]
                     [--full] [--tracks N]

Frames: PC -> watch `02 LenHi LenLo Cmd payload CK` (firmware frames start with 11 or FE);
watch -> PC `Type LenHi LenLo payload CK`, CK = XOR of the length bytes and the payload.
Record layouts (sizes and offsets as Marshal.SizeOf gives them for the program's structs):
  505             little-endian  header 24, summary 52, lap 36, point 28
  580P/580B/1000  little-endian  header 24, summary 64, lap 48, point 32 (with temperatures)
  625XT           big-endian     header 29, summary 58, lap 41, point 25 (byte packed)
  625             big-endian     header 31, lap 22, point 15 (first section laps, then points)
Units kept in the state: times in tenths of a second, distances in metres, speeds as sent
(hundredths of km/h), positions in millionths of a degree, temperatures in tenths of a degree.

It prints `ready <slave path>` when it serves, and serves until SIGTERM/SIGINT, then removes its
links. --state FILE: the whole state as JSON, written at start and after every change.
--full: no free memory, every upload start (0x90) is answered 0x95. Opening the port from
Mono needs LD_PRELOAD=fakemodem.so (see fakemodem.c).
"""

import argparse
import datetime
import hashlib
import json
import math
import os
import select
import signal
import struct
import sys
import termios
import time
import tty

MODELS = {
    '505': ('GH-505', '505'),
    '625': ('GH-625', '625'),
    '625XT': ('GH-625XT', 'XT'),
    '580P': ('GB-580P', '580'),
    '580B': ('GB-580B', '580'),
    '1000': ('GB-1000', '580'),
}
FIRMWARE_VERSION = 'V1.05'
MAX_POINTS = 100        # points per download section
MAX_LAPS = 56           # laps per download section (the 625 sends all laps in its first one)
LAP_FLAG, POINT_FLAG = 0xAA, 0x55


# ---------------------------------------------------------------- record layouts

def layout(fmt, names):
    """A struct format with one name per value; x pads are the C# structs' alignment gaps."""
    codes, num = [], ''
    for c in fmt[1:]:
        if c.isdigit():
            num += c
            continue
        if c != 'x':
            codes += [c] * int(num or 1)
        num = ''
    assert len(codes) == len(names), fmt
    return {'fmt': fmt, 'names': names, 'codes': codes, 'size': struct.calcsize(fmt)}


DATE = ['year', 'month', 'day', 'hour', 'minute', 'second']
HEADER = DATE + ['total_points', 'total_time', 'distance', 'lap_count', 'start', 'end', 'flag']
SUMMARY = ['calories', 'max_speed', 'max_hr', 'avg_hr', 'ascent', 'descent', 'min_alt', 'max_alt',
           'avg_cadence', 'best_cadence', 'avg_power', 'max_power',
           'sport1', 'sport2', 'sport3', 'sport4', 'sport5']
TEMPS = ['avg_temp', 'min_temp', 'max_temp']
LAP = ['accrued_time', 'total_time', 'distance', 'calories', 'max_speed', 'max_hr', 'avg_hr',
       'min_alt', 'max_alt', 'avg_cadence', 'best_cadence', 'avg_power', 'max_power', 'multisport']
POINT = ['lat', 'lon', 'alt', 'speed', 'hr', 'interval', 'cadence', 'pwr_cadence', 'power']

LAYOUTS = {
    '505': {
        'header': layout('<6BHiiHHHBx', HEADER),
        'summary': layout('<6BHiiHHHBx' + 'HHBBHHhhHHHH5Bx', HEADER + SUMMARY),
        'lap': layout('<iiiHHBBhhHHHHBxHH', LAP + ['start', 'end']),
        'point': layout('<iihHB3xihhh2x', POINT),
    },
    '580': {
        'header': layout('<6BHiiHHHBx', HEADER),
        'summary': layout('<6BHiiHHHBx' + 'H2xIBBHHhhHHHH5Bxhhh2x', HEADER + SUMMARY + TEMPS),
        'lap': layout('<iiiH2xIBBhhHHHHBxhhhHH2x', LAP + TEMPS + ['start', 'end']),
        'point': layout('<iih2xIB3xihhhh', POINT + ['temp']),
    },
    'XT': {
        'header': layout('>6BIiiHiiB', HEADER),
        'summary': layout('>6BIiiHiiB' + 'HIBBHHhhHHHH5B', HEADER + SUMMARY),
        'lap': layout('>iiiHIBBhhHHHHBII', LAP + ['start', 'end']),
        'point': layout('>iihIBihhh', POINT),
    },
    # The 625's own layout. The two words after avg_hr are filled by the program from activity
    # columns 14 and 15; their meaning is not fixed, the stand-in keeps them as ascent/descent.
    '625': {
        'header': layout('>6BBiiHHBBHHHHH', DATE + ['lap_count', 'total_time', 'distance', 'calories',
                                                   'max_speed', 'max_hr', 'avg_hr', 'ascent', 'descent',
                                                   'total_points', 'start', 'end']),
        'header26': layout('>6BiiHHBBHHH', DATE + ['total_time', 'distance', 'calories', 'max_speed',
                                                  'max_hr', 'avg_hr', 'total_points', 'start', 'end']),
        'lap': layout('>iiiHHBBHH', ['accrued_time', 'total_time', 'distance', 'calories', 'max_speed',
                                     'max_hr', 'avg_hr', 'start', 'end']),
        'point': layout('>iihHBH', ['lat', 'lon', 'alt', 'speed', 'hr', 'interval']),
    },
}

# 0x78 track list: the same 24-byte row for every model, big-endian but for the record id.
LIST_ROW = layout('>6BiiHHBBH', DATE + ['total_time', 'distance', 'calories', 'max_speed', 'max_hr',
                                       'avg_hr', 'total_points'])

BITS = {'b': 8, 'B': 8, 'h': 16, 'H': 16, 'i': 32, 'I': 32}


def pack(lay, values):
    """Packs values (missing names are 0); each number is wrapped to its field width."""
    out = []
    for name, code in zip(lay['names'], lay['codes']):
        v = int(values.get(name, 0)) & ((1 << BITS[code]) - 1)
        if code.islower() and v >= 1 << (BITS[code] - 1):
            v -= 1 << BITS[code]
        out.append(v)
    return struct.pack(lay['fmt'], *out)


def unpack(lay, data, offset=0):
    return dict(zip(lay['names'], struct.unpack_from(lay['fmt'], data, offset)))


def frame(kind, payload=b''):
    """A reply frame: type, length (BE), payload, XOR of the length bytes and the payload."""
    body = bytes([len(payload) >> 8 & 0xFF, len(payload) & 0xFF]) + bytes(payload)
    return bytes([kind]) + body + bytes([xor(body)])


def xor(data):
    ck = 0
    for b in data:
        ck ^= b
    return ck


# ---------------------------------------------------------------- state

def date_fields(track):
    """'YYYY-MM-DD HH:MM:SS' -> the six wire bytes (year minus 2000)."""
    d, t = track['date'].split(' ')
    y, mo, dd = (int(x) for x in d.split('-'))
    h, mi, s = (int(x) for x in t.split(':'))
    return {'year': y - 2000, 'month': mo, 'day': dd, 'hour': h, 'minute': mi, 'second': s}


def date_text(v):
    return '%04d-%02d-%02d %02d:%02d:%02d' % (2000 + v['year'], v['month'], v['day'],
                                              v['hour'], v['minute'], v['second'])


def new_track(values):
    track = {'id': 0, 'date': date_text(values)}
    for name in ['total_time', 'distance', 'multisport'] + SUMMARY + TEMPS:
        track[name] = int(values.get(name, 0))
    track['laps'] = []
    track['points'] = []
    return track


def new_lap(values):
    return {name: int(values.get(name, 0)) for name in LAP + TEMPS + ['start', 'end']}


def new_point(values):
    return {name: int(values.get(name, 0)) for name in POINT + ['temp']}


def generate_track(index, day, with_temp):
    """One deterministic record of today: a loop near Zurich, run or ride, with 2-3 laps."""
    times = [(7, 5, 0), (12, 30, 15), (18, 45, 30)]
    if index < len(times):
        h, mi, s = times[index]
    else:
        minutes = 19 * 60 + 10 * (index - 2)
        h, mi, s = min(minutes // 60, 23), minutes % 60, 0
    count = [150, 205, 260][index] if index < 3 else 150 + (index * 37) % 111
    lap_count = [2, 3, 3][index] if index < 3 else 2 + index % 2
    ride = index % 3 == 1
    radius = 1500.0 if ride else 400.0
    clat, clon = 47.3667 + 0.004 * index, 8.5500 + 0.006 * index

    points, travelled = [], 0.0
    for i in range(count):
        interval = 0 if i == 0 else 40 + (i * 7) % 21                 # tenths of a second
        kmh = (27.0 + 4.0 * math.sin(i / 9.0)) if ride else (10.8 + 1.2 * math.sin(i / 11.0))
        travelled += kmh / 3.6 * interval / 10.0
        theta = travelled / radius
        lat = clat + radius * math.sin(theta) / 111320.0
        lon = clon + radius * math.cos(theta) / (111320.0 * math.cos(math.radians(clat)))
        points.append(new_point({
            'lat': round(lat * 1e6), 'lon': round(lon * 1e6),
            'alt': round(410 + 15 * math.sin(2 * theta) + 4 * math.sin(i / 13.0)),
            'speed': round(kmh * 100), 'interval': interval,
            'hr': round((128 if ride else 138) + 18 * math.sin(i / 40.0) + i * 0.04),
            'cadence': round((88 if ride else 84) + 4 * math.sin(i / 6.0)),
            'pwr_cadence': round((88 if ride else 84) + 4 * math.sin(i / 6.0)),
            'power': round((185 if ride else 240) + 35 * math.sin(i / 8.0)),
            'temp': round(195 + 25 * math.sin(i / 50.0)) if with_temp else 0,
        }))

    track = new_track({'year': day.year - 2000, 'month': day.month, 'day': day.day,
                       'hour': h, 'minute': mi, 'second': s})
    track['id'] = index
    track['points'] = points
    accrued = 0
    for k in range(lap_count):
        a, b = k * count // lap_count, (k + 1) * count // lap_count - 1
        pts = points[a:b + 1]
        lap = new_lap(stats(pts, ride))
        accrued += lap['total_time']
        lap.update({'accrued_time': accrued, 'start': a, 'end': b})
        track['laps'].append(lap)
    track.update(stats(points, ride))
    track['calories'] = sum(lap['calories'] for lap in track['laps'])
    alts = [p['alt'] for p in points]
    track['ascent'] = sum(max(0, y - x) for x, y in zip(alts, alts[1:]))
    track['descent'] = sum(max(0, x - y) for x, y in zip(alts, alts[1:]))
    if not with_temp:
        for name in TEMPS:
            track[name] = 0
    return track


def stats(pts, ride):
    """Totals of a run of points (for a lap or a whole record)."""
    n = len(pts)
    distance = sum(p['speed'] / 360.0 * p['interval'] / 10.0 for p in pts)   # hundredths km/h -> m/s
    return {
        'total_time': sum(p['interval'] for p in pts),
        'distance': round(distance),
        'calories': round(distance * (0.025 if ride else 0.065)),
        'max_speed': max(p['speed'] for p in pts),
        'max_hr': max(p['hr'] for p in pts), 'avg_hr': sum(p['hr'] for p in pts) // n,
        'min_alt': min(p['alt'] for p in pts), 'max_alt': max(p['alt'] for p in pts),
        'avg_cadence': sum(p['cadence'] for p in pts) // n,
        'best_cadence': max(p['cadence'] for p in pts),
        'avg_power': sum(p['power'] for p in pts) // n, 'max_power': max(p['power'] for p in pts),
        'avg_temp': sum(p['temp'] for p in pts) // n,
        'min_temp': min(p['temp'] for p in pts), 'max_temp': max(p['temp'] for p in pts),
    }


def initial_state(model, tracks):
    name, family = MODELS[model]
    today = datetime.date.today()
    return {
        'model': model,
        'profile': {'user_name': 'Runner', 'gender': 0, 'age': today.year - 1985,
                    'weight_kg': 70, 'weight_lb': 154, 'height_cm': 175, 'height_in': 69,
                    'birth_year': 1985, 'birth_month': 6, 'birth_day': 15},
        'info': {'device_name': name, 'firmware': FIRMWARE_VERSION},
        'tracks': [generate_track(i, today, family == '580') for i in range(tracks)],
        'waypoints': [],
        'routes': [],
        'firmware': {'frames': 0, 'blocks': 0, 'bytes': 0, 'sha1': hashlib.sha1().hexdigest(),
                     'last_block': None, 'started': False, 'closed': False},
    }


# ---------------------------------------------------------------- the watch

class Watch:
    def __init__(self, model, state_file=None, full=False, tracks=3):
        self.model = model
        self.name, self.family = MODELS[model]
        self.state = initial_state(model, tracks)
        self.state_file = state_file
        self.full = full
        self.sections = []      # download: sections of the record asked for by 0x80
        self.next_section = 0
        self.last_reply = None
        self.upload = None      # upload in progress
        self.fw_hash = hashlib.sha1()
        self.dirty = False
        self.saved_at = 0.0
        self.save()

    # ---- state file

    def save(self):
        if not self.state_file:
            return
        info = self.state['info']
        info['waypoints'] = len(self.state['waypoints'])
        info['pc_routes'] = info['routes'] = len(self.state['routes'])
        info['tracks'] = len(self.state['tracks'])
        tmp = self.state_file + '.tmp'
        with open(tmp, 'w') as f:
            json.dump(self.state, f, indent=1)
        os.replace(tmp, self.state_file)
        self.dirty = False
        self.saved_at = time.monotonic()

    def save_later(self):
        """Firmware blocks come by the thousand: save at most once a second, or when idle."""
        self.dirty = True
        if time.monotonic() - self.saved_at > 1.0:
            self.save()

    # ---- dispatch

    def handle(self, data):
        """One complete frame from the PC -> the reply frame (bytes)."""
        if data[-1] != xor(data[1:-1]):
            log('bad checksum in %s (answered anyway)' % data[:8].hex(' '))
        if data[0] in (0x11, 0xFE):
            return self.on_firmware(data)
        if len(data) < 5:
            log('empty frame %s ignored' % data.hex(' '))
            return None
        cmd = data[3]
        handler = {
            0xBF: self.on_who_am_i, 0x85: self.on_info, 0x86: self.on_profile,
            0x96: self.on_set_profile, 0x78: self.on_track_list, 0x80: self.on_get_track,
            0x81: self.on_next_section, 0x82: self.on_resend, 0x90: self.on_upload,
            0x91: self.on_upload, 0x76: self.on_waypoint, 0x93: self.on_route,
            0x79: self.on_delete, 0x75: self.on_delete, 0x97: self.on_delete,
        }.get(cmd)
        if handler is None:
            log('unknown command 0x%02X, answered with an empty echo' % cmd)
            return frame(cmd)
        return handler(data)

    def on_who_am_i(self, data):
        return frame(0xBF, self.name.encode('ascii'))

    def on_info(self, data):
        st = self.state
        routes = min(len(st['routes']), 255)
        return frame(0x85, st['info']['device_name'].encode('ascii')[:21].ljust(21, b'\0')
                     + st['info']['firmware'].encode('ascii')[:17].ljust(17, b'\0')
                     + bytes([min(len(st['waypoints']), 255), routes])
                     + struct.pack('>H', len(st['tracks'])) + bytes([routes]))

    def on_profile(self, data):
        p = self.state['profile']
        return frame(0x86, struct.pack('>10sBBHHHHHBB', p['user_name'].encode('ascii', 'replace')[:10],
                                       p['gender'], p['age'], p['weight_kg'], p['weight_lb'],
                                       p['height_cm'], p['height_in'], p['birth_year'],
                                       p['birth_month'], p['birth_day']))

    def on_set_profile(self, data):
        payload = data[4:-1]
        if len(payload) >= 24:
            v = struct.unpack_from('>10sBBHHHHHBB', payload)
            self.state['profile'] = dict(zip(
                ['user_name', 'gender', 'age', 'weight_kg', 'weight_lb', 'height_cm', 'height_in',
                 'birth_year', 'birth_month', 'birth_day'],
                (v[0].split(b'\0')[0].decode('ascii', 'replace'),) + v[1:]))
            self.save()
        else:
            log('0x96 with %d bytes, profile left as it is' % len(payload))
        return frame(0x96)

    # ---- download

    def on_track_list(self, data):
        rows = b''
        for t in self.state['tracks']:
            v = dict(date_fields(t), **t)
            v['total_points'] = len(t['points'])
            rows += pack(LIST_ROW, v)
            rows += struct.pack('<H', t['id'] & 0xFFFF)
        return frame(0x78, rows)

    def on_get_track(self, data):
        payload = data[4:-1]
        # p4 p5 = count, p6 p7 = record id: low byte first, except the 625XT (high byte first).
        if len(payload) >= 4:
            ident = payload[2] << 8 | payload[3] if self.family == 'XT' else payload[2] | payload[3] << 8
        else:
            ident = None
        track = next((t for t in self.state['tracks'] if t['id'] == ident), None)
        if track is None:
            log('0x80 for unknown record %r' % ident)
            self.sections = []
        else:
            self.sections = self.track_sections(track)
        self.next_section = 0
        return self.on_next_section()

    def on_next_section(self, data=None):
        if self.next_section < len(self.sections):
            self.last_reply = frame(0x80, self.sections[self.next_section])
            self.next_section += 1
        else:
            self.last_reply = frame(0x8A)
        return self.last_reply

    def on_resend(self, data):
        return self.last_reply or frame(0x8A)

    def track_sections(self, track):
        lay = LAYOUTS[self.family]
        laps, points = track['laps'], track['points']
        top = dict(date_fields(track), **track)
        top.update(total_points=len(points), lap_count=len(laps))
        if self.family == '625':
            out = [pack(lay['header'], dict(top, start=0, end=len(laps) - 1))
                   + b''.join(pack(lay['lap'], lap) for lap in laps)]
            for a in range(0, len(points), MAX_POINTS):
                chunk = points[a:a + MAX_POINTS]
                out.append(pack(lay['header'], dict(top, start=a, end=a + len(chunk) - 1))
                           + b''.join(pack(lay['point'], p) for p in chunk))
            return out
        flag = track['multisport'] if track['multisport'] not in (LAP_FLAG, POINT_FLAG) else 0
        out = [pack(lay['summary'], dict(top, start=0, end=0, flag=flag))]
        for records, step, kind, mark in ((laps, MAX_LAPS, 'lap', LAP_FLAG),
                                          (points, MAX_POINTS, 'point', POINT_FLAG)):
            for a in range(0, len(records), step):
                chunk = records[a:a + step]
                out.append(pack(lay['header'], dict(top, start=a, end=a + len(chunk) - 1, flag=mark))
                           + b''.join(pack(lay[kind], r) for r in chunk))
        return out

    # ---- upload

    def on_upload(self, data):
        cmd, payload = data[3], data[4:-1]
        lay = LAYOUTS[self.family]
        n = len(payload)
        up = self.upload
        if cmd == 0x90:
            if up and up['style'] == '625' and up['laps_done'] and (n - 26) % 15 == 0:
                self.upload_625_points(payload, lay625('header26'))  # 0x90 of a 26-byte point run
                return self.upload_reply(cmd)
            if self.full:
                self.upload = None
                return frame(0x95)
            if self.family != '625' and n == lay['summary']['size']:
                v = unpack(lay['summary'], payload)
                self.upload = {'style': 'struct', 'track': new_track(dict(v, multisport=v['flag'])),
                               'laps': v['lap_count'], 'points': v['total_points']}
                return frame(cmd)
            if (n - 31) % 22 == 0 and n >= 31:
                self.start_625(unpack(lay625('header'), payload), True)
                for off in range(31, n, 22):
                    self.upload['track']['laps'].append(new_lap(unpack(lay625('lap'), payload, off)))
                return self.upload_reply(cmd)
            if (n - 26) % 15 == 0 and n >= 26:
                self.start_625(unpack(lay625('header26'), payload), False)
                self.upload_625_points(payload, lay625('header26'))
                return self.upload_reply(cmd)
            log('0x90 of %d bytes not understood, acknowledged' % n)
            return frame(cmd)
        if up is None:
            log('0x91 without an upload in progress, acknowledged')
            return frame(cmd)
        if up['style'] == '625':
            if (n - 31) % 15 == 0:
                self.upload_625_points(payload, lay625('header'))
            elif (n - 26) % 15 == 0:
                self.upload_625_points(payload, lay625('header26'))
            else:
                log('0x91 of %d bytes not understood' % n)
            return self.upload_reply(cmd)
        track = up['track']
        if n < lay['header']['size']:
            log('0x91 of %d bytes not understood, acknowledged' % n)
            return frame(cmd)
        head = unpack(lay['header'], payload)
        if not track['points']:     # the packet header repeats the summary's counts
            up['laps'] = max(up['laps'], head['lap_count'])
            up['points'] = max(up['points'], head['total_points'])
        # Laps come first, until the announced lap count, then points (bMultiSport is not set).
        kind = 'lap' if len(track['laps']) < up['laps'] else 'point'
        count = (n - lay['header']['size']) // lay[kind]['size']
        said = head['end'] - head['start'] + 1
        if 0 < said < count:
            count = said
        for k in range(max(count, 0)):
            v = unpack(lay[kind], payload, lay['header']['size'] + k * lay[kind]['size'])
            if kind == 'lap':
                track['laps'].append(new_lap(v))
            else:
                track['points'].append(new_point(v))
        return self.upload_reply(cmd)

    def start_625(self, head, with_laps):
        track = new_track(head)
        self.upload = {'style': '625', 'track': track, 'laps': head.get('lap_count', 0),
                       'points': head['total_points'], 'laps_done': with_laps}

    def upload_625_points(self, payload, head_lay):
        track = self.upload['track']
        if not self.upload['points']:
            self.upload['points'] = unpack(head_lay, payload)['total_points']
        for off in range(head_lay['size'], len(payload) - 14, 15):
            track['points'].append(new_point(unpack(lay625('point'), payload, off)))
        self.upload['laps_done'] = True

    def upload_reply(self, cmd):
        """Continue (echo), or 0x9A once every point announced has come: the record is stored."""
        up = self.upload
        track = up['track']
        if len(track['points']) < up['points'] or (up['style'] == 'struct' and len(track['laps']) < up['laps']):
            return frame(cmd)
        tracks = self.state['tracks']
        track['id'] = max([t['id'] for t in tracks] + [-1]) + 1
        tracks.append(track)
        self.upload = None
        self.save()
        return frame(0x9A)

    # ---- waypoints, routes, deletes

    def on_waypoint(self, data):
        if len(data) >= 29:    # 505, 580P, 580B, 1000: 29 bytes, little-endian
            name, icon = data[8:14], data[15]
            alt, lat, lon = struct.unpack_from('<h2xii', data, 16)
        else:                  # 625XT, 625: 25 bytes, big-endian
            data = data.ljust(25, b'\0')
            name, icon = data[6:12], data[13]
            alt, lat, lon = struct.unpack_from('>hii', data, 14)
        self.state['waypoints'].append({'name': name.split(b'\0')[0].decode('ascii', 'replace'),
                                        'icon': icon, 'alt': alt, 'lat': lat, 'lon': lon})
        self.save()
        return frame(0x76, struct.pack('>H', len(self.state['waypoints'])))

    def on_route(self, data):
        if (len(data) - 25) % 8 == 0:     # 505, 580P, 580B, 1000: 20-byte header, little-endian
            name, first, order = data[4:20], 24, '<ii'
        else:                             # 625XT: 16-byte header, big-endian
            name, first, order = data[4:19], 20, '>ii'
        points = []
        for off in range(first, len(data) - 8, 8):
            lat, lon = struct.unpack_from(order, data, off)
            points.append({'lat': lat, 'lon': lon})
        self.state['routes'].append({'name': name.split(b'\0')[0].decode('ascii', 'replace'),
                                     'points': points})
        self.save()
        return frame(0x93)

    def on_delete(self, data):
        cmd = data[3]
        key = {0x79: 'tracks', 0x75: 'waypoints', 0x97: 'routes'}[cmd]
        self.state[key] = []
        if cmd == 0x79:
            self.upload = None
            self.sections = []
        self.save()
        return frame(cmd)

    # ---- firmware

    def on_firmware(self, data):
        fw = self.state['firmware']
        if data[0] == 0x11:        # 11 LL LL b1 b2 data ck; LE, the 625 BE
            block = data[3] << 8 | data[4] if self.family == '625' else data[3] | data[4] << 8
            body = data[5:-1]
            start = block == 0 and not body
            fw['last_block'] = block
        else:                      # FE len 4D sub [addrLo addrHi data] ck
            sub = data[3]
            start = sub == 0x04
            body = data[6:-1] if sub == 0x01 else b''
            if sub == 0x01:
                fw['last_block'] = (data[4] | data[5] << 8) // 0x10 + 1     # address / 0x10 + 1
            fw['closed'] = sub == 0x03
        if start:
            self.fw_hash = hashlib.sha1()
            fw.update(frames=0, blocks=0, bytes=0, started=True, closed=False)
        fw['frames'] += 1
        if body:
            fw['blocks'] += 1
            fw['bytes'] += len(body)
            self.fw_hash.update(body)
        fw['sha1'] = self.fw_hash.hexdigest()
        if body:
            self.save_later()
        else:
            self.save()
        return frame(data[0], struct.pack('>I', fw['bytes']))


def lay625(name):
    return LAYOUTS['625'][name]


# ---------------------------------------------------------------- serial line

def frame_length(buf, family):
    """Bytes in the frame at the start of buf, or None while its length is not known yet."""
    if buf[0] == 0x02:
        return 4 + (buf[1] << 8 | buf[2]) if len(buf) >= 3 else None
    if buf[0] == 0x11:
        if len(buf) < 3:
            return None
        return 4 + (buf[1] << 8 | buf[2] if family == '625' else buf[1] | buf[2] << 8)
    if buf[0] == 0xFE:
        return 5 + buf[1] if len(buf) >= 2 else None
    return 0


def write_all(fd, data, timeout=5.0):
    end = time.monotonic() + timeout
    while data:
        if not select.select([], [fd], [], max(0.0, end - time.monotonic()))[1]:
            log('reply dropped: nobody reads the port')
            return
        data = data[os.write(fd, data):]


def log(text):
    print('watch: ' + text, file=sys.stderr, flush=True)


class Stop(Exception):
    pass


def serve(watch, master, slave):
    buf = bytearray()
    last_byte = time.monotonic()
    while True:
        ready = select.select([master], [], [], 0.2)[0]
        if not ready:
            if buf and time.monotonic() - last_byte > 1.0:
                log('incomplete frame dropped: %s' % bytes(buf[:8]).hex(' '))
                buf.clear()
            if watch.dirty:
                watch.save()
            continue
        buf += os.read(master, 65536)
        last_byte = time.monotonic()
        while buf:
            n = frame_length(buf, watch.family)
            if n == 0:
                log('stray byte 0x%02X skipped' % buf[0])
                del buf[0]
                continue
            if n is None or len(buf) < n:
                break
            data = bytes(buf[:n])
            del buf[:n]
            reply = watch.handle(data)
            if reply:
                termios.tcflush(slave, termios.TCIFLUSH)    # replies the program never read
                write_all(master, reply)


def main():
    ap = argparse.ArgumentParser(description='Stand-in for the GPS sports watch on a pseudo-terminal.')
    ap.add_argument('--model', required=True, choices=list(MODELS))
    ap.add_argument('--link', action='append', default=[], help='symlink to create to the port')
    ap.add_argument('--state', help='JSON file that receives the whole state after every change')
    ap.add_argument('--full', action='store_true', help='no free memory: uploads get 0x95')
    ap.add_argument('--tracks', type=int, default=3, help='training records to start with')
    args = ap.parse_args()

    master, slave = os.openpty()
    tty.setraw(slave)
    path = os.ttyname(slave)
    watch = Watch(args.model, args.state, args.full, max(0, args.tracks))

    links = []

    def stop(signum, frame_):
        raise Stop()

    signal.signal(signal.SIGTERM, stop)
    signal.signal(signal.SIGINT, stop)
    try:
        for link in args.link:
            if os.path.islink(link):
                os.unlink(link)
            elif os.path.exists(link):
                sys.exit('watch: %s exists and is not a symlink' % link)
            os.symlink(path, link)
            links.append(link)
        print('ready ' + path, flush=True)
        serve(watch, master, slave)
    except Stop:
        pass
    finally:
        for link in links:
            if os.path.islink(link) and os.readlink(link) == path:
                os.unlink(link)
        if watch.dirty:
            watch.save()


if __name__ == '__main__':
    main()
