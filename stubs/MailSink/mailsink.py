# Stand-in for the mail server: Mono's SmtpClient ignores web.config's deliveryMethod and always sends
# over SMTP, so this listens on 127.0.0.1 and writes each message as an .eml file into the pickup folder.
# Usage: python3 mailsink.py PORT FOLDER
import os, sys, time, warnings

warnings.simplefilter("ignore", DeprecationWarning)
import asyncore, smtpd


class Sink(smtpd.SMTPServer):
    def process_message(self, peer, mailfrom, rcpttos, data, **kwargs):
        with open(os.path.join(sys.argv[2], "%.6f.eml" % time.time()), "wb") as f:
            f.write(data)


Sink(("127.0.0.1", int(sys.argv[1])), None, decode_data=False)
asyncore.loop()
