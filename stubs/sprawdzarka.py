#!/usr/bin/python3
"""Stand-in for AlriNor price checkers: the checker is a device and is not rebuilt here.

It does, on loopback only, what the program expects of a checker:
- FTP on 127.0.0.1:21 (Debian's python3-pyftpdlib) serving FOLDER, in which checker_ftp/ holds
  what a checker holds (stats.txt, the uploaded folders); user admin with the password that the
  settings dialog gives new entries.
- UDP on 127.0.0.1:65535: "L?T" is answered, for each checker, to the sender's address and port
  with SPR<MAC>/<IP>/<mask>/<gateway>/<server IP>/<UDP port>; IP<MAC>/<IP>/<mask>/<gateway>/
  <server IP>/<UDP port> gives the checker with that MAC these settings.

Usage: /usr/bin/python3 stubs/sprawdzarka.py FOLDER [MAC,IP[,mask,gateway,server,port] ...]
"""
import os
import socket
import sys
import threading
import time

from pyftpdlib.authorizers import DummyAuthorizer
from pyftpdlib.handlers import FTPHandler
from pyftpdlib.servers import FTPServer

ADRES = "127.0.0.1"
LOGIN = "admin"
HASLO = "<default-password>"
DOMYSLNE = ["255.255.255.000", "000.000.000.000", "000.000.000.000", "1001"]


def sprawdzarki(argumenty):
    """Each checker as a list: MAC, IP, mask, gateway, server IP, UDP port."""
    wynik = []
    for arg in argumenty:
        pola = arg.split(",")
        wynik.append(pola + DOMYSLNE[len(pola) - 2:])
    return wynik


def udp(lista):
    gniazdo = socket.socket(socket.AF_INET, socket.SOCK_DGRAM)
    gniazdo.bind((ADRES, 65535))
    while True:
        dane, nadawca = gniazdo.recvfrom(1024)
        tekst = dane.decode("ascii", "replace")
        if tekst == "L?T":
            # The program closes its sending socket and then listens on the same port.
            time.sleep(0.3)
            for s in lista:
                odpowiedz = "SPR" + s[0] + "/" + "/".join(s[1:])
                gniazdo.sendto(odpowiedz.encode("ascii"), nadawca)
        elif tekst.startswith("IP"):
            pola = tekst[2:].split("/")
            for s in lista:
                if len(pola) == 6 and s[0] == pola[0]:
                    s[1:] = pola[1:]


def main():
    if len(sys.argv) < 2:
        sys.exit(__doc__)
    katalog = os.path.abspath(sys.argv[1])
    os.makedirs(os.path.join(katalog, "checker_ftp"), exist_ok=True)
    threading.Thread(target=udp, args=(sprawdzarki(sys.argv[2:]),), daemon=True).start()
    uprawnienia = DummyAuthorizer()
    uprawnienia.add_user(LOGIN, HASLO, katalog, perm="elradfmwMT")
    obsluga = FTPHandler
    obsluga.authorizer = uprawnienia
    FTPServer((ADRES, 21), obsluga).serve_forever()


if __name__ == "__main__":
    main()
