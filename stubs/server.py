#!/usr/bin/env python3
# Stand-in for the update server (http://update.example/...), which can't be had here: serves the files of this
# folder over HTTP on 127.0.0.1, port given as its argument. The program reaches it as its proxy
# (http_proxy=http://127.0.0.1:PORT), so requests come in proxy form and each is answered by its URL's path.
import functools, http.server, os, sys, urllib.parse

class Handler(http.server.SimpleHTTPRequestHandler):
    def translate_path(self, path):
        return super().translate_path(urllib.parse.urlsplit(path).path)

handler = functools.partial(Handler, directory=os.path.dirname(os.path.abspath(__file__)))
http.server.ThreadingHTTPServer(("127.0.0.1", int(sys.argv[1])), handler).serve_forever()
