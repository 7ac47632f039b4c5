#!/usr/bin/env python3
"""SMTP stand-in for the support e-mail (stubs/Smtp), Python 3 standard library only.

The support panel (Help > Contact Technical Support) sends its message through an SMTP server,
and none can be had here. This small server accepts messages on a port of this machine and
writes each message it receives, whole (headers, text and attachments as sent), as a .eml file
into the folder named on its command line. It delivers nothing further.

    python3 stubs/Smtp/smtp.py [--port 2525] FOLDER

It prints the port it listens on (--port 0 takes a free one) and runs until it is stopped.
"""
import argparse
import itertools
import os
import socketserver
import time

counter = itertools.count(1)


class Session(socketserver.StreamRequestHandler):
    def reply(self, line):
        self.wfile.write((line + "\r\n").encode("ascii"))

    def handle(self):
        self.reply("220 localhost SMTP stand-in")
        sender, recipients = None, []
        for raw in self.rfile:
            verb = raw.decode("ascii", "replace").strip()[:4].upper()
            if verb in ("HELO", "EHLO"):
                self.reply("250 localhost")
            elif verb == "MAIL":
                sender, recipients = raw, []
                self.reply("250 OK")
            elif verb == "RCPT" and sender is not None:
                recipients.append(raw)
                self.reply("250 OK")
            elif verb == "DATA" and recipients:
                self.reply("354 End data with <CR><LF>.<CR><LF>")
                lines = []
                for line in self.rfile:
                    if line.rstrip(b"\r\n") == b".":
                        break
                    lines.append(line[1:] if line.startswith(b"..") else line)
                self.save(b"".join(lines))
                sender, recipients = None, []
                self.reply("250 OK")
            elif verb == "RSET":
                sender, recipients = None, []
                self.reply("250 OK")
            elif verb == "NOOP":
                self.reply("250 OK")
            elif verb == "QUIT":
                self.reply("221 Bye")
                return
            elif verb in ("RCPT", "DATA"):
                self.reply("503 Bad sequence of commands")
            else:
                self.reply("502 Command not implemented")

    def save(self, message):
        name = "%s-%d.eml" % (time.strftime("%Y%m%d-%H%M%S"), next(counter))
        path = os.path.join(self.server.folder, name)
        with open(path + ".part", "wb") as f:
            f.write(message)
        os.replace(path + ".part", path)


def main():
    parser = argparse.ArgumentParser(description="SMTP stand-in: writes each message it receives into FOLDER")
    parser.add_argument("--port", type=int, default=2525)
    parser.add_argument("folder")
    args = parser.parse_args()
    os.makedirs(args.folder, exist_ok=True)
    socketserver.ThreadingTCPServer.allow_reuse_address = True
    server = socketserver.ThreadingTCPServer(("127.0.0.1", args.port), Session)
    server.daemon_threads = True
    server.folder = args.folder
    print("SMTP stand-in listening on 127.0.0.1:%d, writing to %s" % (server.server_address[1], args.folder), flush=True)
    server.serve_forever()


if __name__ == "__main__":
    main()
