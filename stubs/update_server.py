#!/usr/bin/env python3
"""Stand-in for SEO Composer's update service and licence server, which can't be had here.

Run: update_server.py PORT UPDATE_JSON EXE_FILE CERT_PEM   (PORT 0 lets the system choose; the port is printed)
It listens on 127.0.0.1 and is reached as the HTTP proxy (http_proxy=http://127.0.0.1:PORT), so it
answers by path whatever the host. An https request comes as CONNECT and is answered inside TLS with
the key and certificate in CERT_PEM, which the client must trust:
  POST /updatev2.php, POST /update.php  the update JSON from UPDATE_JSON, in Shift-JIS
  GET  /updater/v2/SeoComposer.exe      the bytes of EXE_FILE, over https only
  POST /serialcode.php                  false: the licence check always refuses
  anything else                         404
"""
import ssl
import sys
from http.server import BaseHTTPRequestHandler, HTTPServer
from urllib.parse import urlsplit


class Handler(BaseHTTPRequestHandler):
    tls = False

    def do_CONNECT(self):
        self.send_response(200)
        self.end_headers()
        context = ssl.SSLContext(ssl.PROTOCOL_TLS_SERVER)
        context.load_cert_chain(sys.argv[4])
        self.connection = context.wrap_socket(self.connection, server_side=True)
        self.rfile = self.connection.makefile("rb")
        self.wfile = self.connection.makefile("wb")
        self.tls = True
        self.close_connection = False

    def answer(self, body, content_type):
        self.send_response(200)
        self.send_header("Content-Type", content_type)
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)

    def do_GET(self):
        if self.tls and urlsplit(self.path).path == "/updater/v2/SeoComposer.exe":
            with open(sys.argv[3], "rb") as f:
                self.answer(f.read(), "application/octet-stream")
        else:
            self.send_error(404)

    def do_POST(self):
        self.rfile.read(int(self.headers.get("Content-Length") or 0))
        path = urlsplit(self.path).path
        if path in ("/updatev2.php", "/update.php"):
            with open(sys.argv[2], encoding="utf-8") as f:
                self.answer(f.read().encode("shift_jis"), "application/json; charset=Shift_JIS")
        elif path == "/serialcode.php":
            self.answer(b"false", "text/plain")
        else:
            self.send_error(404)


if __name__ == "__main__":
    server = HTTPServer(("127.0.0.1", int(sys.argv[1])), Handler)
    print(server.server_address[1], flush=True)
    server.serve_forever()
