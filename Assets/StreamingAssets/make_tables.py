#!/usr/bin/env python3
"""Writes each <Table>.bin here from <Table>.tsv, in the format LocalData.ParseFile reads.

A .tsv has a header line with the class's public field names in declaration order, then one row
per line, tab-separated. Field types come from the class in ../src/<Class>.cs; TalkingDataEng
holds TalkingData rows. Ints and longs are big-endian; every other cell (string, float, double)
is a UTF string: a 2-byte big-endian byte length, then the UTF-8 bytes.
"""
import glob, os, re, struct

here = os.path.dirname(os.path.abspath(__file__))

def utf(s):
    b = s.encode('utf-8')
    return struct.pack('>H', len(b)) + b

for tsv in sorted(glob.glob(os.path.join(here, '*.tsv'))):
    name = os.path.basename(tsv)[:-4]
    cls = name[:-3] if name.endswith('Eng') else name
    src = open(os.path.join(here, '..', 'src', cls + '.cs'), encoding='utf-8').read()
    fields = re.findall(r'public\s+(int|string|float|double|long)\s+(\w+)\s*;', src)
    lines = open(tsv, encoding='utf-8').read().splitlines()
    assert lines[0].split('\t') == [f for _, f in fields], name + ': header differs from ' + cls
    rows = [line.split('\t') for line in lines[1:] if line]
    out = struct.pack('>i', 1) + utf(cls) + struct.pack('>ii', len(rows), len(fields))
    for row in rows:
        assert len(row) == len(fields), name + ': ' + row[0]
        for (t, _), v in zip(fields, row):
            out += struct.pack('>i', int(v)) if t == 'int' else struct.pack('>q', int(v)) if t == 'long' else utf(v)
    open(os.path.join(here, name + '.bin'), 'wb').write(out)
