#!/usr/bin/env python3
"""Stand-in for the maker's licence and update web service, which can't be had here.

It answers the SOAP 1.1 calls of Tiger's proxy (src/Tiger/com/drarerio/service/
Reference.cs: document/literal, namespace http://tempuri.org/) with the methodResponse node
its callers parse, and serves the release files it names.

  GetLatestTigerPC        newest RELEASES/Tiger<version>.zip; notes from Tiger<version>.txt
  GetLatestTigerFirmware  newest RELEASES/<version>/ folder: its firmware file; notes from
                          releasenotes.txt
  GetLicence, CreateLicence  always refused: no licence is ever issued.

With no release found the result is not OK. Usage:

    python3 stubs/WebService/service.py RELEASES [PORT]     (PORT defaults to 8790)
"""
import os, re, sys
import xml.etree.ElementTree as ET
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import quote, unquote
from xml.sax.saxutils import escape

SOAP = "http://schemas.xmlsoap.org/soap/envelope/"
TEMPURI = "http://tempuri.org/"
RELEASES = os.path.realpath(sys.argv[1]) if len(sys.argv) > 1 else None
REFUSAL = "ERROR: the licence server issues no licences"


def version(text):
    """(1, 2, 3) for "1.2.3" or "V1.2.3"; None when it isn't a version."""
    m = re.fullmatch(r"V?(\d+(?:\.\d+){1,3})", text)
    return tuple(int(p) for p in m.group(1).split(".")) if m else None


def read(path):
    return open(path, encoding="utf-8", errors="replace").read() if os.path.isfile(path) else ""


def newest_pc():
    """(release, file, notes) of the newest Tiger<version>.zip, or None."""
    found = []
    for name in os.listdir(RELEASES):
        m = re.fullmatch(r"Tiger(.+)\.zip", name)
        if m and version(m.group(1)):
            found.append((version(m.group(1)), m.group(1), name))
    if not found:
        return None
    _, release, name = max(found)
    return release, name, read(os.path.join(RELEASES, "Tiger%s.txt" % release))


def newest_firmware():
    """(release, file, notes) of the newest <version> folder holding a firmware file, or None."""
    found = []
    for name in os.listdir(RELEASES):
        folder = os.path.join(RELEASES, name)
        files = sorted(f for f in os.listdir(folder) if f != "releasenotes.txt") if os.path.isdir(folder) else []
        if version(name) and files:
            found.append((version(name), name, name + "/" + files[0]))
    if not found:
        return None
    _, release, path = max(found)
    return release, path, read(os.path.join(RELEASES, release, "releasenotes.txt"))


class Handler(BaseHTTPRequestHandler):
    def send(self, code, body, kind):
        self.send_response(code)
        self.send_header("Content-Type", kind)
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)

    def do_GET(self):
        """Serves /releases/<path> from the releases folder."""
        path = os.path.realpath(os.path.join(RELEASES, unquote(self.path[len("/releases/"):])))
        if self.path.startswith("/releases/") and path.startswith(RELEASES + os.sep) and os.path.isfile(path):
            self.send(200, open(path, "rb").read(), "application/octet-stream")
        else:
            self.send(404, b"not found", "text/plain")

    def do_POST(self):
        try:
            body = ET.fromstring(self.rfile.read(int(self.headers.get("Content-Length", 0))))
            call = body.find("{%s}Body" % SOAP)[0]
            method = call.tag.replace("{%s}" % TEMPURI, "")
            result = self.answer(method)
        except Exception as e:
            fault = ('<soap:Envelope xmlns:soap="%s"><soap:Body><soap:Fault><faultcode>soap:Client</faultcode>'
                     '<faultstring>%s</faultstring></soap:Fault></soap:Body></soap:Envelope>' % (SOAP, escape(repr(e))))
            self.send(500, fault.encode(), "text/xml; charset=utf-8")
            return
        envelope = ('<?xml version="1.0" encoding="utf-8"?><soap:Envelope xmlns:soap="%s"><soap:Body>'
                    '<%sResponse xmlns="%s"><%sResult>%s</%sResult></%sResponse></soap:Body></soap:Envelope>'
                    % (SOAP, method, TEMPURI, method, result, method, method))
        self.send(200, envelope.encode("utf-8"), "text/xml; charset=utf-8")

    def answer(self, method):
        """The methodResponse node for one call."""
        if method in ("GetLicence", "CreateLicence"):
            return '<methodResponse xmlns=""><methodResult>%s</methodResult></methodResponse>' % REFUSAL
        latest = {"GetLatestTigerPC": newest_pc, "GetLatestTigerFirmware": newest_firmware}[method]()
        if latest is None:
            return '<methodResponse xmlns=""><methodResult>ERROR: no release found</methodResult></methodResponse>'
        release, path, notes = latest
        url = "http://%s/releases/%s" % (self.headers["Host"], quote(path))
        kind = "TigerPC" if method == "GetLatestTigerPC" else "TigerFirmware"
        return ('<methodResponse xmlns=""><methodResult>OK</methodResult><Software><ReleaseNo>%s</ReleaseNo>'
                '<PathToRelease>%s</PathToRelease><ReleaseNotes>%s</ReleaseNotes><SoftwareType>%s</SoftwareType>'
                '</Software></methodResponse>' % (escape(release), escape(url), escape(notes), kind))


if __name__ == "__main__":
    if not RELEASES or not os.path.isdir(RELEASES):
        sys.exit(__doc__)
    ThreadingHTTPServer(("localhost", int(sys.argv[2]) if len(sys.argv) > 2 else 8790), Handler).serve_forever()
