# Stand-in for the production install's NTMParser.py (ArcToolbox\Scripts of the production scripts folder), which the
# nautical NTM parser dialog runs: reads a Notices to Mariners file and writes the tab-delimited table that the NTM
# form applies (Chart, Action, Subject, NoticeDate, XY; one row a notice), and a .log beside it.
#
# Usage: python3 NTMParser.py <notices file> <output .tab> [On|Off]   (Off: no log)
#
# A notice is one line: chart, action and date, the subject, then its positions, each a latitude and a longitude of
# degrees, minutes, seconds and hemisphere, all parted by blanks:
#     12345 ADD 2024-01-15 Light established 45 30 0.0 N 122 15 0.0 W
# gives the row 12345, ADD, Light established, 2024-01-15, "45 30 0.0 N;122 15 0.0 W" (several positions are
# joined by "|"). Blank lines and lines starting with # are skipped. A notice whose fields or positions cannot be
# read is left out of the table and reported in the log, which then ends with the error line the dialog looks for.
import os
import sys

ERROR_LINE = "** Errors were encountered during processing... **"


def half(tokens, hemispheres, limit):
    """A latitude or longitude as 'deg min sec H', or None when the four tokens are not one."""
    if len(tokens) != 4 or tokens[3].upper() not in hemispheres:
        return None
    try:
        deg, minutes, sec = float(tokens[0]), float(tokens[1]), float(tokens[2])
    except ValueError:
        return None
    if not (0 <= deg <= limit and 0 <= minutes < 60 and 0 <= sec < 60):
        return None
    return " ".join(tokens[:3] + [tokens[3].upper()])


def parse(line):
    """The row of a notice line, or None when it cannot be read."""
    tokens = line.split()
    positions = []
    while len(tokens) >= 11:
        lat, lon = half(tokens[-8:-4], "NS", 90), half(tokens[-4:], "EW", 180)
        if lat is None or lon is None:
            break
        positions.insert(0, lat + ";" + lon)
        tokens = tokens[:-8]
    if not positions or len(tokens) < 4:
        return None
    return [tokens[0], tokens[1].upper(), " ".join(tokens[3:]), tokens[2], "|".join(positions)]


def main(args):
    source, output = args[0], args[1]
    logging = len(args) < 3 or args[2].lower() != "off"
    log = ["NTM parse of " + source]
    rows, errors = [], 0
    with open(source, encoding="utf-8", errors="replace") as notices:
        for number, line in enumerate(notices, 1):
            line = line.strip()
            if not line or line.startswith("#"):
                continue
            row = parse(line)
            if row is None:
                errors += 1
                log.append("Line %d: the notice cannot be read (fields or positions): %s" % (number, line))
                continue
            rows.append(row)
            log.append("Line %d: chart %s, %s, %d position(s)" % (number, row[0], row[1], row[4].count("|") + 1))
    with open(output, "w", encoding="utf-8", newline="\n") as table:
        table.write("Chart\tAction\tSubject\tNoticeDate\tXY\n")
        for row in rows:
            table.write("\t".join(row) + "\n")
    log.append("%d notice(s) written to %s" % (len(rows), output))
    if errors:
        log.append(ERROR_LINE)
    if logging:
        with open(os.path.splitext(output)[0] + ".log", "w", encoding="utf-8") as out:
            out.write("\n".join(log) + "\n")
    return 1 if errors else 0


if __name__ == "__main__":
    if len(sys.argv) < 3:
        sys.stderr.write("usage: NTMParser.py <notices file> <output .tab> [On|Off]\n")
        sys.exit(2)
    sys.exit(main(sys.argv[1:]))
