#!/usr/bin/env python3
"""Regenerates the blank placeholder assets in Content/ beside this script (the original art,
sounds and fonts are missing). Textures: PNG32 -> MGCB (dotnet-mgcb 3.8.3, DesktopGL) ->
Texture2D .xnb; fonts: DejaVu Sans .spritefont -> MGCB -> SpriteFont .xnb; wavs: silent
SoundEffect .xnb written directly (MGCB's audio importer fails here); mp3s: one silent MPEG frame.
MGCB output is LZ4-compressed (/compress:True) so that blank full-screen images stay small.
Usage: python3 make_placeholders.py [scratch dir]   (needs dotnet; installs dotnet-mgcb there)."""
import os, shutil, struct, subprocess, sys, zlib

HERE = os.path.dirname(os.path.abspath(__file__))
OUT = os.path.join(HERE, "Content")
WORK = sys.argv[1] if len(sys.argv) > 1 else "/tmp/solviza_placeholders"
FONT = "/usr/share/fonts/truetype/dejavu/DejaVuSans.ttf"
BG, FIELD, BTN, EDGE, CLEAR = (214, 226, 238), (200, 228, 196), (246, 244, 236), (70, 70, 90), (0, 0, 0, 0)
RED, GREEN, AMBER, WHITE = (200, 40, 40), (40, 150, 60), (220, 150, 20), (252, 252, 252)

# path (under Content/, '/' folders), frame width, height, frame count, style, fill, edge colour.
# Styles: fill = light box, border per frame; frame = border only (overlays on things that must stay
# visible); slider = narrow track; mask = TextMask (background colour with a see-through window).
G, F, N, B = "Graphics/", "Graphics/FrontEnd/", "Graphics/NeuroSports/", "Graphics/NeuroSports/Football/"
TEXTURES = [
    (G + "SplashLite", 1024, 768, 1, "fill", (232, 236, 214), EDGE), (G + "Loading", 600, 40, 1, "frame", None, EDGE),
    (G + "BackgroundLite", 1024, 768, 1, "fill", BG, EDGE), (G + "GraphDot", 12, 12, 1, "fill", WHITE, EDGE),
    (G + "Home", 100, 100, 2), (G + "AssessmentBackground", 1024, 768, 1, "fill", WHITE, EDGE),
    (G + "AssessmentStar", 160, 160, 1), (G + "Caution", 80, 80, 1, "fill", BTN, RED),
    (F + "Info/TextMaskLite", 1024, 768, 1, "mask", BG, EDGE), (F + "HighScore", 460, 120, 1),
    (F + "GraphBacking", 900, 420, 1), (F + "ConnectionStatusBox", 560, 36, 1),
    (F + "SliderBar", 100, 300, 1, "slider", BTN, EDGE), (F + "SliderBall", 80, 40, 1),
    (F + "UpDownBox", 100, 80, 1), (F + "UpDownButton", 70, 120, 3), (F + "Info/Arrow", 30, 60, 1),
    (F + "Exit/Backing", 600, 540, 1), (F + "DeviceBuy", 150, 130, 1, "frame", None, AMBER),
    (F + "Exit", 100, 100, 2), (F + "Graph", 150, 130, 2), (F + "InfoButton", 100, 100, 2),
    (F + "LargeToggleButton", 360, 110, 2), (F + "LargeButton", 360, 110, 2), (F + "More", 100, 100, 2),
    (F + "MusicMute", 100, 100, 2), (F + "Play", 150, 130, 2), (F + "Setup", 100, 100, 2),
    (F + "SmallToggleButton", 180, 90, 2), (F + "SmallButton", 180, 90, 2), (F + "SpeakerMute", 100, 100, 2),
    (F + "Info/EulaButton", 200, 80, 2), (F + "Info/PrivacyButton", 200, 80, 2),
    (F + "Info/RateButton", 200, 80, 2), (F + "Info/WebsiteButton", 200, 80, 2),
    (F + "Exit/RateBanner", 480, 120, 2), (F + "Exit/WebsiteBanner", 480, 120, 2),
    (F + "Exit/NoButton", 160, 80, 2), (F + "Exit/YesButton", 160, 80, 2), (F + "CheckBox", 60, 60, 2),
    (F + "Agree", 180, 90, 3), (F + "Upgrade", 220, 90, 2), (F + "Device", 150, 130, 2),
    (F + "DeviceDisabled", 150, 130, 1, "fill", (200, 200, 200), EDGE),
    (F + "Connected", 150, 130, 1, "frame", None, GREEN), (F + "Failed", 150, 130, 1, "frame", None, RED),
    (F + "Connecting", 150, 130, 3, "frame", None, AMBER), (F + "Handshaking", 150, 130, 3, "frame", None, AMBER),
    (N + "HudBar", 1024, 74, 1, "fill", (226, 226, 232), EDGE), (N + "PointStar", 64, 64, 1),
    (N + "RestartHighlight", 130, 130, 1, "fill", (255, 240, 160), AMBER), (N + "Pause", 100, 100, 2),
    (N + "Play", 100, 100, 2), (N + "Restart", 100, 100, 2),
    (N + "HighScoreBackground", 1024, 768, 1, "fill", (236, 230, 208), EDGE), (N + "HighScore", 600, 450, 1),
    (N + "Graph", 800, 200, 1), (N + "ScoreBoard", 210, 104, 1),
    (N + "BrainSmall", 60, 60, 1, "fill", WHITE, EDGE), (N + "BrainSmallGlow", 76, 72, 1, "fill", (255, 250, 200), AMBER),
    (N + "CheckDeviceBrain", 60, 60, 1, "fill", BTN, RED), (N + "PleaseRelaxBrain", 60, 60, 1, "fill", BTN, RED),
    (N + "Colorbar", 68, 68, 1, "frame", None, EDGE),
    (B + "BackgroundLeft", 512, 695, 1, "fill", FIELD, EDGE), (B + "BackgroundRight", 512, 695, 1, "fill", FIELD, EDGE),
    (B + "GoalPost", 120, 160, 1, "frame", None, EDGE), (B + "GoalPostGlow", 140, 180, 1, "fill", (255, 250, 200), AMBER),
    (B + "Football", 80, 80, 8), (B + "BigFootball", 88, 88, 8),
    (B + "BigFootballGlow", 120, 120, 1, "fill", (255, 250, 200), AMBER), (B + "Shoe", 48, 28, 1),
    (B + "RefereeMiss", 40, 90, 9), (B + "RefereeScore", 40, 90, 8),
] + [(B + "Fans%d" % i, 80, 50, 2) for i in range(1, 5)] + [(N + "Cheerleader%d" % i, 100, 150, 4) for i in range(1, 6)]
FONTS = {"Arial18": 18, "Arial23": 23, "Arial28": 28, "Arial36": 36, "TimesNewRoman19": 19, "ComicSans20": 20,
         "ComicSans35Stroke1": 35, "ComicSans40Stroke1": 40, "ComicSans40": 40, "ComicSans45Stroke3": 45}
WAVS = ["Wavs/" + n for n in ("EyesOpen", "AlertAndStar", "InformWhenTimeUp", "TimesUp")] + ["Wavs/NeuroSports/" + n for n in (
    "CrowdCheer1", "CrowdCheer2", "CrowdCheer3", "CrowdOoh1", "CrowdOoh2", "Kick1", "Kick2",
    "HitPost", "GoalSwish", "GameOverSound", "GameCompleted")]
MP3S = ["Mp3s/" + n for n in ["HighScore", "EndGame"] + ["BackgroundMusic%02d" % i for i in range(1, 11)]]


def pixels(fw, h, frames, style, fill, edge):
    """Rows of RGBA tuples; every frame gets its own 2 px border, later frames a darker fill."""
    rows = []
    for y in range(h):
        row = []
        for x in range(fw * frames):
            fx, k = x % fw, x // fw
            border = min(fx, y, fw - 1 - fx, h - 1 - y) < 2
            if style == "mask":  # see-through text window at (112,150) 800x400, as CTextBox uses it
                inside, near = 112 <= x < 912 and 150 <= y < 550, 110 <= x < 914 and 148 <= y < 552
                row.append(CLEAR if inside else edge + (255,) if near else fill + (255,))
            elif style == "frame" and not border or style == "slider" and abs(fx - fw // 2) >= 20:
                row.append(CLEAR)  # slider: a 40 px track in the middle of the 100 px touch width
            elif border or style == "slider" and abs(fx - fw // 2) >= 18:
                row.append(edge + (255,))
            else:
                row.append(tuple(max(0, c - 22 * k) for c in fill) + (255,))
        rows.append(row)
    return rows


def write_png(path, rows):
    raw = b"".join(b"\0" + bytes(c for px in row for c in px) for row in rows)
    chunk = lambda t, d: struct.pack(">I", len(d)) + t + d + struct.pack(">I", zlib.crc32(t + d))
    ihdr = struct.pack(">IIBBBBB", len(rows[0]), len(rows), 8, 6, 0, 0, 0)
    with open(path, "wb") as f:
        f.write(b"\x89PNG\r\n\x1a\n" + chunk(b"IHDR", ihdr) + chunk(b"IDAT", zlib.compress(raw, 9)) + chunk(b"IEND", b""))


def xnb_string(s):
    b, n, out = s.encode(), len(s.encode()), b""
    while n >= 0x80:
        out, n = out + bytes([n & 0x7F | 0x80]), n >> 7
    return out + bytes([n]) + b


def silent_sound_xnb(ms=100, rate=22050):
    data = bytes(2 * rate * ms // 1000)  # 16-bit mono PCM silence
    fmt = struct.pack("<HHIIHHH", 1, 1, rate, rate * 2, 2, 16, 0)  # WAVEFORMATEX, cbSize 0
    body = (b"\x01" + xnb_string("Microsoft.Xna.Framework.Content.SoundEffectReader") + struct.pack("<i", 0) + b"\x00"
            + b"\x01" + struct.pack("<I", len(fmt)) + fmt + struct.pack("<I", len(data)) + data
            + struct.pack("<iii", 0, len(data) // 2, ms))
    return b"XNBd\x05\x00" + struct.pack("<I", len(body) + 10) + body


def main():
    src, built = os.path.join(WORK, "src"), os.path.join(WORK, "bin")
    shutil.rmtree(WORK, ignore_errors=True)
    lines = ["/outputDir:" + built, "/intermediateDir:" + os.path.join(WORK, "obj"), "/platform:DesktopGL",
             "/profile:HiDef", "/compress:True", ""]
    for t in TEXTURES:
        name, fw, h, frames, style, fill, edge = t if len(t) == 7 else t + ("fill", BTN, EDGE)
        os.makedirs(os.path.dirname(os.path.join(src, name)), exist_ok=True)
        write_png(os.path.join(src, name + ".png"), pixels(fw, h, frames, style, fill, edge))
        lines += ["#begin %s.png" % name, "/importer:TextureImporter", "/processor:TextureProcessor",
                  "/processorParam:ColorKeyEnabled=False", "/processorParam:GenerateMipmaps=False",
                  "/processorParam:PremultiplyAlpha=True", "/processorParam:TextureFormat=Color",
                  "/build:%s.png" % name, ""]
    os.makedirs(os.path.join(src, "Fonts"), exist_ok=True)
    for name, size in FONTS.items():
        with open(os.path.join(src, "Fonts", name + ".spritefont"), "w") as f:
            f.write('<?xml version="1.0" encoding="utf-8"?>\n<XnaContent xmlns:Graphics="Microsoft.Xna.Framework.'
                    'Content.Pipeline.Graphics">\n<Asset Type="Graphics:FontDescription">\n<FontName>%s</FontName>\n'
                    '<Size>%d</Size><Spacing>0</Spacing><UseKerning>true</UseKerning><Style>Regular</Style>\n'
                    '<DefaultCharacter>*</DefaultCharacter>\n<CharacterRegions><CharacterRegion><Start>&#32;</Start>'
                    '<End>&#126;</End></CharacterRegion></CharacterRegions>\n</Asset>\n</XnaContent>\n' % (FONT, size))
        lines += ["#begin Fonts/%s.spritefont" % name, "/importer:FontDescriptionImporter",
                  "/processor:FontDescriptionProcessor", "/processorParam:PremultiplyAlpha=True",
                  "/processorParam:TextureFormat=Color", "/build:Fonts/%s.spritefont" % name, ""]
    with open(os.path.join(src, "Content.mgcb"), "w") as f:
        f.write("\n".join(lines))
    for cmd in (["new", "tool-manifest"], ["tool", "install", "dotnet-mgcb", "--version", "3.8.3"],
                ["mgcb", "/@:" + os.path.join(src, "Content.mgcb"), "/workingDir:" + src]):
        subprocess.run(["dotnet"] + cmd, cwd=WORK, check=True)
    shutil.rmtree(OUT, ignore_errors=True)
    shutil.copytree(built, OUT)
    # mp3: one silent MPEG-1 Layer III frame (128 kbit/s, 44.1 kHz, mono, 417 bytes).
    files = [(n + ".xnb", silent_sound_xnb()) for n in WAVS] + [(n + ".mp3", b"\xff\xfb\x90\xc4" + bytes(413)) for n in MP3S]
    for name, data in files:
        os.makedirs(os.path.dirname(os.path.join(OUT, name)), exist_ok=True)
        with open(os.path.join(OUT, name), "wb") as f:
            f.write(data)


if __name__ == "__main__":
    main()
