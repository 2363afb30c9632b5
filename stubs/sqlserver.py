#!/usr/bin/env python3
# Stand-in for SQL Server (Python 3 standard library only): on 127.0.0.1:1433 it speaks enough TDS 7.4
# for System.Data.SqlClient (PRELOGIN, no TLS; LOGIN7, any login; SQL batches) and runs the batches on
# one shared SQLite database. Usage: python3 stubs/sqlserver.py [file.sql ...] (run at start)
import re, socketserver, sqlite3, struct, sys, threading

db = sqlite3.connect(':memory:', isolation_level=None, check_same_thread=False)
lock = threading.Lock()
COLLATION = bytes.fromhex('0904d00034')


def text(s, size='B'):  # B_VARCHAR or US_VARCHAR
    data = s.encode('utf-16-le')
    return struct.pack('<' + size, len(data) // 2) + data


def token(kind, body):
    return struct.pack('<BH', kind, len(body)) + body


def done(status, count=0):
    return struct.pack('<BHHQ', 0xFD, status, 0, count)


def execute(sql):
    schema = re.fullmatch(r'\s*CREATE\s+SCHEMA\s+(\w+)[\s;]*', sql, re.I)
    cursor = db.execute(f"ATTACH ':memory:' AS {schema[1]}" if schema else sql)
    return cursor.description, cursor.fetchall(), cursor.rowcount


def run(batch):  # ';' and GO lines end statements
    for chunk in re.split(r'(?im)^\s*GO\s*$', batch):
        sql = ''
        for part in chunk.split(';'):
            sql += part + ';'
            if sqlite3.complete_statement(sql):
                if sql.strip(' \t\r\n;'):
                    yield execute(sql)
                sql = ''
        if sql.strip(' \t\r\n;'):
            yield execute(sql)


def result(description, rows, rowcount):
    if description is None:
        return done(0x11 if rowcount >= 0 else 1, max(rowcount, 0))
    sizes, out = [], struct.pack('<BH', 0x81, len(description))
    for column, (name, *_) in enumerate(description):
        values = [row[column] for row in rows if row[column] is not None]
        size = values and all(type(v) is int for v in values) and (4 if all(-2**31 <= v < 2**31 for v in values) else 8)
        sizes.append(size)
        out += struct.pack('<IH', 0, 1) + (struct.pack('<BB', 0x26, size) if size else struct.pack('<BH', 0xE7, 8000) + COLLATION) + text(name)
    for row in rows:
        out += b'\xD1'
        for size, value in zip(sizes, row):
            if size:
                out += b'\0' if value is None else struct.pack('<B' + 'iq'[size // 8], size, value)
            else:
                data = b'' if value is None else str(value).encode('utf-16-le')
                out += struct.pack('<H', 0xFFFF if value is None else len(data)) + data
    return out + done(0x11, len(rows))


def batch(sql):
    out = b''
    with lock:
        try:
            for outcome in run(sql):
                out += result(*outcome)
        except sqlite3.Error as error:
            body = struct.pack('<iBB', 50000, 1, 16) + text(str(error), 'H') + text('sqlserver.py') + text('') + struct.pack('<i', 1)
            return out + token(0xAA, body) + done(2)
    return out + done(0)


PRELOGIN = struct.pack('>BHHBHHB', 0, 11, 6, 1, 17, 1, 0xFF) + bytes([15, 0, 7, 208, 0, 0, 2])
LOGIN = token(0xE3, b'\7\5' + COLLATION + b'\0') + token(0xAD, b'\1\x74\0\0\4' + text('sqlserver.py') + bytes([15, 0, 7, 208])) + done(0)


class Handler(socketserver.StreamRequestHandler):
    def handle(self):
        while True:
            kind, status, data = 0, 0, b''
            while not status & 1:
                header = self.rfile.read(8)
                if len(header) < 8:
                    return
                kind, status, length = struct.unpack('>BBH4x', header)
                data += self.rfile.read(length - 8)
            if kind == 0x12:
                reply = PRELOGIN
            elif kind == 0x10:
                reply = LOGIN
            elif kind == 1:
                reply = batch(data[struct.unpack('<I', data[:4])[0]:].decode('utf-16-le'))
            else:
                return
            for n in range(0, len(reply), 4088):
                part = reply[n:n + 4088]
                self.wfile.write(struct.pack('>BBHHBx', 4, n + 4088 >= len(reply), len(part) + 8, 0, (n // 4088 + 1) % 256) + part)


if __name__ == '__main__':
    for name in sys.argv[1:]:
        with open(name, encoding='utf-8-sig') as file:
            list(run(file.read()))
    socketserver.ThreadingTCPServer.allow_reuse_address = socketserver.ThreadingTCPServer.daemon_threads = True
    with socketserver.ThreadingTCPServer(('127.0.0.1', 1433), Handler) as server:
        server.serve_forever()
