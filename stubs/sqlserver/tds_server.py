#!/usr/bin/python3
"""Stand-in for SQL Server: a small TDS server over SQLite.

It accepts the Windows login (Trusted_Connection) as a Kerberos token checked with the keytab that
KRB5_KTNAME names, answers PRELOGIN with no encryption, and runs each SQL batch on an in-memory
SQLite database loaded from a seed file. Only the T-SQL that ExportLog sends is translated (TOP n,
INFORMATION_SCHEMA.TABLES). Rows go back as NVARCHAR columns, row counts in DONE, SQLite's errors as
TDS errors. Run with Debian's /usr/bin/python3 (python3-gssapi).

    tds_server.py SEED.sql [PORT]
"""
import re
import socket
import socketserver
import sqlite3
import struct
import sys
import threading

import gssapi

PRELOGIN, LOGIN7, SQL_BATCH, REPLY = 0x12, 0x10, 0x01, 0x04
PACKET_SIZE = 4096
COLLATION = bytes([0x09, 0x04, 0xD0, 0x00, 0x34])  # Latin1_General_CI_AS
DATABASE = "BC_Dev"

INFORMATION_SCHEMA_TABLES = (
    "(SELECT name AS TABLE_NAME, CASE type WHEN 'table' THEN 'BASE TABLE' ELSE 'VIEW' END AS TABLE_TYPE "
    "FROM sqlite_master WHERE type IN ('table', 'view') AND name NOT LIKE 'sqlite_%')")


def b_varchar(text):
    data = text.encode("utf-16-le")
    return bytes([len(text)]) + data


def us_varchar(text):
    return struct.pack("<H", len(text)) + text.encode("utf-16-le")


def done(status=0x0000, command=0, count=0):
    return struct.pack("<BHHQ", 0xFD, status, command, count)


def error(number, message, severity=16):
    body = (struct.pack("<iBB", number, 1, severity) + us_varchar(message)
            + b_varchar("localhost") + b_varchar("") + struct.pack("<i", 1))
    return struct.pack("<BH", 0xAA, len(body)) + body


def translate(sql):
    """Turns the T-SQL that ExportLog sends into SQLite's dialect."""
    sql = sql.strip().rstrip(";")
    sql = re.sub(r"INFORMATION_SCHEMA\.TABLES", INFORMATION_SCHEMA_TABLES, sql, flags=re.IGNORECASE)
    top = re.match(r"(?is)^SELECT\s+TOP\s+(\d+)\s+(.*)$", sql)
    if top:
        sql = "SELECT %s LIMIT %s" % (top.group(2), top.group(1))
    return sql


def result_set(cursor):
    """COLMETADATA, one ROW a row with every value as NVARCHAR, and the row count in DONE."""
    names = [column[0] for column in cursor.description]
    meta = struct.pack("<BH", 0x81, len(names))
    for name in names:
        meta += struct.pack("<IHBH", 0, 0x0001, 0xE7, 8000) + COLLATION + b_varchar(name)
    rows = b""
    count = 0
    for row in cursor:
        rows += b"\xD1"
        for value in row:
            if value is None:
                rows += b"\xFF\xFF"
            else:
                data = str(value).encode("utf-16-le")
                rows += struct.pack("<H", len(data)) + data
        count += 1
    return meta + rows + done(0x0010, 0xC1, count)


class Connection(socketserver.BaseRequestHandler):
    def read_message(self):
        """Reads the packets of one message; returns its type and payload, or None at the end."""
        payload = b""
        while True:
            header = self.read_exactly(8)
            if header is None:
                return None
            kind, status, length = struct.unpack(">BBH", header[:4])
            body = self.read_exactly(length - 8)
            if body is None:
                return None
            payload += body
            if status & 0x01:
                return kind, payload

    def read_exactly(self, size):
        data = b""
        while len(data) < size:
            chunk = self.request.recv(size - len(data))
            if not chunk:
                return None
            data += chunk
        return data

    def send_message(self, payload):
        chunk_size = PACKET_SIZE - 8
        chunks = [payload[i:i + chunk_size] for i in range(0, len(payload), chunk_size)] or [b""]
        for number, chunk in enumerate(chunks, 1):
            status = 0x01 if number == len(chunks) else 0x00
            self.request.sendall(struct.pack(">BBHHBB", REPLY, status, len(chunk) + 8, 0, number % 256, 0) + chunk)

    def prelogin(self):
        # VERSION, ENCRYPTION (not supported), INSTOPT, THREADID, MARS
        options = [(0x00, bytes([15, 0, 0, 0, 0, 0])), (0x01, b"\x02"), (0x02, b"\x00"),
                   (0x03, b""), (0x04, b"\x00")]
        offset = len(options) * 5 + 1
        table, data = b"", b""
        for token, value in options:
            table += struct.pack(">BHH", token, offset + len(data), len(value))
            data += value
        self.send_message(table + b"\xFF" + data)

    def login(self, payload):
        tds_version = payload[4:8]
        sspi_offset, sspi_length = struct.unpack("<HH", payload[78:82])
        token = payload[sspi_offset:sspi_offset + sspi_length]
        try:
            context = gssapi.SecurityContext(usage="accept")
            context.step(token)
            user = str(context.initiator_name)
        except gssapi.exceptions.GSSError as failure:
            self.send_message(error(18456, "Login failed: %s" % failure, 14) + done(0x0002))
            return False
        database = b_varchar(DATABASE) + b_varchar("master")
        env_change = struct.pack("<BHB", 0xE3, len(database) + 1, 1) + database
        ack = b"\x01" + bytes(reversed(tds_version)) + b_varchar("Microsoft SQL Server") + bytes([15, 0, 0, 0])
        login_ack = struct.pack("<BH", 0xAD, len(ack)) + ack
        self.send_message(env_change + login_ack + done())
        print("tds stand-in: login of %s" % user, file=sys.stderr, flush=True)
        return True

    def batch(self, payload):
        headers_length = struct.unpack("<I", payload[:4])[0]
        sql = payload[headers_length:].decode("utf-16-le")
        with self.server.lock:
            try:
                cursor = self.server.database.execute(translate(sql))
                if cursor.description:
                    reply = result_set(cursor)
                else:
                    reply = done(0x0010, 0, max(cursor.rowcount, 0))
            except sqlite3.Error as failure:
                reply = error(50000, str(failure)) + done(0x0002)
        self.send_message(reply)

    def handle(self):
        logged_in = False
        while True:
            message = self.read_message()
            if message is None:
                return
            kind, payload = message
            if kind == PRELOGIN:
                self.prelogin()
            elif kind == LOGIN7:
                logged_in = self.login(payload)
            elif kind == SQL_BATCH and logged_in:
                self.batch(payload)
            else:
                self.send_message(error(4002, "Unsupported request", 20) + done(0x0002))


class Server(socketserver.ThreadingTCPServer):
    allow_reuse_address = True
    daemon_threads = True


def main():
    seed = sys.argv[1]
    port = int(sys.argv[2]) if len(sys.argv) > 2 else 1433
    server = Server(("127.0.0.1", port), Connection)
    server.lock = threading.Lock()
    server.database = sqlite3.connect(":memory:", check_same_thread=False, isolation_level=None)
    with open(seed, encoding="utf-8") as script:
        server.database.executescript(script.read())
    print("tds stand-in: listening on 127.0.0.1:%d" % port, file=sys.stderr, flush=True)
    server.serve_forever()


if __name__ == "__main__":
    main()
