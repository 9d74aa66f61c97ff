#!/usr/bin/env python3
"""Stand-in for the two outside web services the program calls, on 127.0.0.1 only:
the update server's appsettings.json (FrmHome's version check), served from appsettings.json
beside this file, and the CEP web service (?cep=NNNNNNNN&formato=json, read by Cep.Buscar),
answered from ceps.json beside this file."""
import json
import os
import sys
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import urlparse, parse_qs

HERE = os.path.dirname(os.path.abspath(__file__))


def load(name):
    with open(os.path.join(HERE, name), encoding="utf-8") as f:
        return json.load(f)


class Handler(BaseHTTPRequestHandler):
    def do_GET(self):
        url = urlparse(self.path)
        if url.path.endswith("/appsettings.json"):
            body = load("appsettings.json")
        elif url.path.endswith("/web_cep.php"):
            cep = parse_qs(url.query).get("cep", [""])[0].replace("-", "")
            endereco = load("ceps.json").get(cep)
            body = dict(endereco, resultado=1, resultado_txt="sucesso") if endereco \
                else {"resultado": 0, "resultado_txt": "cep nao encontrado"}
        else:
            self.send_error(404)
            return
        data = json.dumps(body, ensure_ascii=False).encode("utf-8")
        self.send_response(200)
        self.send_header("Content-Type", "application/json; charset=utf-8")
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)


if __name__ == "__main__":
    port = int(sys.argv[1]) if len(sys.argv) > 1 else 5080
    ThreadingHTTPServer(("127.0.0.1", port), Handler).serve_forever()
