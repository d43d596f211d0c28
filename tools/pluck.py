#!/usr/bin/env python3
"""Writes a mono 16-bit WAV of plucked guitar strings (Karplus-Strong) for the microphone stand-in.

usage: pluck.py OUT.wav [--rate 44100] [--length SECONDS] NOTE...
  NOTE is FREQ_HZ[@START_SECONDS[:DURATION_SECONDS]], e.g. 110 or 110@1.5:0.8
"""
import argparse, random, struct, wave


def pluck(samples, freq, start, duration, rate, rng):
    period = max(2, round(rate / freq))
    ring = [rng.uniform(-1, 1) for _ in range(period)]
    begin = int(start * rate)
    for n in range(min(int(duration * rate), len(samples) - begin)):
        value = ring[n % period]
        ring[n % period] = 0.996 * 0.5 * (value + ring[(n + 1) % period])
        samples[begin + n] += 0.5 * value


def main():
    parser = argparse.ArgumentParser()
    parser.add_argument("out")
    parser.add_argument("notes", nargs="+")
    parser.add_argument("--rate", type=int, default=44100)
    parser.add_argument("--length", type=float, default=0)
    args = parser.parse_args()
    notes = []
    for note in args.notes:
        freq, _, when = note.partition("@")
        start, _, duration = when.partition(":")
        notes.append((float(freq), float(start or 0), float(duration or 2)))
    length = max(args.length, max(s + d for _, s, d in notes))
    samples = [0.0] * int(length * args.rate)
    rng = random.Random(1)
    for freq, start, duration in notes:
        pluck(samples, freq, start, duration, args.rate, rng)
    with wave.open(args.out, "wb") as out:
        out.setnchannels(1)
        out.setsampwidth(2)
        out.setframerate(args.rate)
        out.writeframes(b"".join(struct.pack("<h", int(max(-1, min(1, s)) * 32000)) for s in samples))


if __name__ == "__main__":
    main()
