#!/usr/bin/env python3
"""Stand-in for the web portal (not the real one): a small HTTP server that answers the POST
requests the program's Online class sends to <OnlineHost>/api-1/index.php.

It accepts one user and the SHA-512 hash of its password, given on the command line, and answers
any other pair with HTTP 401. It keeps the Einsaetze and the persons sent for each Einsatz in
memory while it runs. Start it where the station's network namespace reaches it, e.g.
    ip netns exec quavaro1 python3 stubs/portal.py --adresse 10.77.0.1 --port 8080 \
        --benutzer einsatz --passwort-hash "$(printf %s geheim | sha512sum | cut -d' ' -f1)"
"""
import argparse
import json
import threading
from datetime import datetime
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer

# Online.Senden writes these names, Online.ProcessEmpfangen reads the ones on the right.
UMBENENNEN = {"staat": "staatBundesland", "merkmale": "persoenlicheMerkmale", "transportnr": "transportnummer"}


class Portal:
    def __init__(self, benutzer, passwort_hash):
        self.benutzer = benutzer
        self.passwort_hash = passwort_hash.lower()
        self.einsaetze = []
        self.personen = {}
        self.sperre = threading.Lock()

    def anfrage(self, anfrage):
        if anfrage.get("benutzer") != self.benutzer or str(anfrage.get("passwort", "")).lower() != self.passwort_hash:
            return 401, "Benutzer oder Passwort falsch"
        funktion = anfrage.get("funktion")
        einsatz = str(anfrage.get("einsatzId", ""))
        with self.sperre:
            if funktion == "einsaetzeEmpfangen":
                return 200, self.einsaetze
            if funktion == "einsatzAnlegen":
                data = anfrage.get("data") or {}
                self.einsaetze.append({"id": str(data.get("id", "")), "bezeichnung": data.get("bezeichnung", ""),
                                       "datumString": datetime.now().strftime("%d.%m.%Y %H:%M")})
                return 200, None
            if funktion == "personenSenden":
                liste = self.personen.setdefault(einsatz, {})
                for person in (anfrage.get("data") or {}).get("personen", []):
                    liste[person.get("nummer")] = {UMBENENNEN.get(k, k): v for k, v in person.items()}
                return 200, None
            if funktion == "personenEmpfangen":
                return 200, list(self.personen.get(einsatz, {}).values())
            if funktion == "loeschen":
                self.personen.pop(einsatz, None)
                return 200, None
        return 400, "Unbekannte Funktion: %s" % funktion


def main():
    argumente = argparse.ArgumentParser(description=__doc__.splitlines()[0])
    argumente.add_argument("--adresse", default="127.0.0.1")
    argumente.add_argument("--port", type=int, default=8080)
    argumente.add_argument("--benutzer", required=True)
    argumente.add_argument("--passwort-hash", required=True)
    a = argumente.parse_args()
    portal = Portal(a.benutzer, a.passwort_hash)

    class Handler(BaseHTTPRequestHandler):
        def do_POST(self):
            if not self.path.endswith("/api-1/index.php"):
                self.send_error(404)
                return
            laenge = int(self.headers.get("Content-Length", 0))
            try:
                status, daten = portal.anfrage(json.loads(self.rfile.read(laenge).decode("utf-8")))
            except ValueError:
                status, daten = 400, "Kein JSON"
            antwort = json.dumps({"returnCode": 200, "data": daten}) if status == 200 else daten
            inhalt = antwort.encode("utf-8")
            self.send_response(status)
            self.send_header("Content-Type", "application/json" if status == 200 else "text/plain; charset=utf-8")
            self.send_header("Content-Length", str(len(inhalt)))
            self.end_headers()
            self.wfile.write(inhalt)

    server = ThreadingHTTPServer((a.adresse, a.port), Handler)
    print("Portal-Platzhalter auf http://%s:%d/api-1/index.php" % (a.adresse, a.port), flush=True)
    server.serve_forever()


if __name__ == "__main__":
    main()
