#!/usr/bin/env python3
"""Stand-in for the update server (not the real one): a small HTTPS server for Hilfe > Update.

frmUpdate asks https://updates.example/quavaro/app/version_setup.html for a version such as
1.2.3.4 and downloads https://updates.example/quavaro/app/SetupQuavaRo.exe. This server answers
both paths with the version and the file it is given on its command line. start.sh runs it inside
the station's network namespace, where updates.example points at 127.0.0.1, with a self-signed
certificate that the station trusts through cert-sync --user.
"""
import argparse
import ssl
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer


def main():
    argumente = argparse.ArgumentParser(description=__doc__.splitlines()[0])
    argumente.add_argument("--version", required=True)
    argumente.add_argument("--datei", required=True)
    argumente.add_argument("--zertifikat", required=True)
    argumente.add_argument("--schluessel", required=True)
    argumente.add_argument("--adresse", default="127.0.0.1")
    argumente.add_argument("--port", type=int, default=443)
    a = argumente.parse_args()

    class Handler(BaseHTTPRequestHandler):
        def do_GET(self):
            if self.path == "/quavaro/app/version_setup.html":
                inhalt, typ = a.version.encode("ascii"), "text/html"
            elif self.path == "/quavaro/app/SetupQuavaRo.exe":
                with open(a.datei, "rb") as f:
                    inhalt, typ = f.read(), "application/octet-stream"
            else:
                self.send_error(404)
                return
            self.send_response(200)
            self.send_header("Content-Type", typ)
            self.send_header("Content-Length", str(len(inhalt)))
            self.end_headers()
            self.wfile.write(inhalt)

    server = ThreadingHTTPServer((a.adresse, a.port), Handler)
    kontext = ssl.SSLContext(ssl.PROTOCOL_TLS_SERVER)
    kontext.load_cert_chain(a.zertifikat, a.schluessel)
    server.socket = kontext.wrap_socket(server.socket, server_side=True)
    server.serve_forever()


if __name__ == "__main__":
    main()
