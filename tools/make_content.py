#!/usr/bin/env python3
"""Writes the game's placeholder content into src/Content (run by hand; its output is committed).

Missing art and audio are blank placeholders: textures of one plain colour (or transparent) in
the sizes that the code's source rectangles need, silent sound effects and silent songs.

The effects written here are STAND-INS for the game's missing shaders, not a renderer: MGFX
version 10 for OpenGL, one technique with one pass, declaring every parameter that the code sets.
Effects drawn through SpriteBatch have a pixel shader only (texture times colour, as
SpriteEffect's); effects drawn through QuadRenderComponent pass position and texture coordinates
through and show their texture parameter, or the sky colour for Sky.

Needs Python 3 and oggenc (Debian's vorbis-tools) for the songs.
"""
import os
import struct
import subprocess
import tempfile
import wave
import zlib

ROOT = os.path.join(os.path.dirname(os.path.abspath(__file__)), "..", "src", "Content")


def out_path(name, ext):
    path = os.path.join(ROOT, *name.split("/")) + ext
    os.makedirs(os.path.dirname(path), exist_ok=True)
    return path


# ---------------------------------------------------------------- textures (raw PNG files)

def png(name, width, height, colour=(0, 0, 0, 0), areas=()):
    """A PNG of one colour, with the given (x, y, w, h, colour) areas filled in."""
    rows = [bytearray(bytes(colour) * width) for _ in range(height)]
    for x, y, w, h, c in areas:
        for row in rows[y:y + h]:
            row[x * 4:(x + w) * 4] = bytes(c) * w
    raw = b"".join(b"\x00" + bytes(row) for row in rows)

    def chunk(kind, data):
        return struct.pack(">I", len(data)) + kind + data + struct.pack(">I", zlib.crc32(kind + data))

    with open(out_path(name, ".png"), "wb") as f:
        f.write(b"\x89PNG\r\n\x1a\n")
        f.write(chunk(b"IHDR", struct.pack(">IIBBBBB", width, height, 8, 6, 0, 0, 0)))
        f.write(chunk(b"IDAT", zlib.compress(raw, 9)))
        f.write(chunk(b"IEND", b""))


WHITE = (255, 255, 255, 255)
GREY = (128, 128, 128, 255)
DARK = (40, 40, 48, 255)
SPRITE = (200, 200, 210, 255)


def textures():
    png("blank", 1, 1, WHITE)
    for name in ["ConceptGround-detailed", "ConceptHill1-detailed", "ConceptHill2-detailed",
                 "ConceptHill3-detailed", "ConceptHill4-detailed", "City-1", "City-2", "City-3"]:
        png("Backgrounds/" + name, 1920, 540, DARK)
    for i in range(1, 8):
        shade = 30 + i * 12
        png("StoryImages/image%02d" % i, 1920, 1080, (shade, shade, shade + 20, 255))
    png("diver", 256, 256, SPRITE)
    # Areas of the shared sheet that are drawn as solid sprites; clouds, smoke and the light
    # shapes stay transparent.
    png("FullSpriteSheet", 1024, 1024, areas=[
        (0, 0, 900, 300, SPRITE),        # player frames and the dead frames
        (256, 556, 300, 50, SPRITE),     # explosion
        (256, 606, 20, 64, SPRITE),      # missile
        (276, 606, 128, 8, SPRITE),      # bullet
        (276, 614, 2, 16, SPRITE),       # health bar
        (0, 684, 960, 192, SPRITE),      # chute
        (750, 150, 245, 481, SPRITE),    # plane
        (0, 876, 128, 64, SPRITE),       # spotlight pivot and light
    ])
    png("PointLight", 64, 64)
    png("ForceField", 64, 64)
    png("waterfall", 256, 256, GREY)
    png("Crate", 64, 64, (150, 110, 60, 255))
    png("xboxControllerSpriteFont", 1729, 188)
    png("image010", 256, 256, GREY)
    png("ItemBackground", 64, 64, DARK)
    png("hud_bkg", 242, 124, SPRITE)
    png("reticle", 3, 3, WHITE)
    for name in ["HUDImages/HealthPack", "HUDImages/HealthBoost", "HUDImages/ForceField",
                 "Pistol", "Rifle", "Submachine"]:
        png(name, 64, 64, SPRITE)


# ---------------------------------------------------------------- XNB files

def string(s):
    data = s.encode("utf-8")
    return varint(len(data)) + data


def varint(n):
    out = b""
    while True:
        b = n & 0x7F
        n >>= 7
        out += bytes([b | (0x80 if n else 0)])
        if not n:
            return out


def xnb(name, readers, body):
    """An uncompressed DesktopGL XNB: the readers, no shared resources, then the object."""
    payload = varint(len(readers)) + b"".join(string(r) + struct.pack("<i", 0) for r in readers)
    payload += varint(0) + varint(1) + body
    with open(out_path(name, ".xnb"), "wb") as f:
        f.write(b"XNBd" + bytes([5, 0]) + struct.pack("<I", 10 + len(payload)) + payload)


READER = "Microsoft.Xna.Framework.Content."


def gradient():
    # Loaded as object, so it needs an XNB; it is the message box's plain dark background.
    width = height = 64
    pixels = bytes(DARK) * (width * height)
    body = struct.pack("<iiii", 0, width, height, 1) + struct.pack("<I", len(pixels)) + pixels
    xnb("gradient", [READER + "Texture2DReader"], body)


SOUNDS = ["Explosions/Explo1", "Explosions/Explo2", "Explosions/Explo3", "Explosions/Explo4",
          "Guns/Fletcher/equip"] + ["Guns/Fletcher/fletcher_%02d" % i for i in range(1, 7)] + [
          "Guns/Fletcher/reload", "Guns/Fletcher/dry_fire"] + [
          "Hit/Crunch/Body_Hit_%d" % i for i in range(38, 44)] + [
          "Whoosh/WeirdMetalicSelect", "Menu/impact-013", "Menu/UI_Clicks14", "Menu/ScrollE",
          "Plane/b131", "Missile/Missle_Launch"]
RATE = 22050


def sounds():
    samples = RATE // 10
    header = struct.pack("<HHIIHHH", 1, 1, RATE, RATE * 2, 2, 16, 0)
    for name in SOUNDS:
        body = struct.pack("<I", len(header)) + header
        body += struct.pack("<I", samples * 2) + bytes(samples * 2)
        body += struct.pack("<iii", 0, samples, 100)
        xnb("Sounds/" + name, [READER + "SoundEffectReader"], body)


def songs():
    seconds = 10
    for i in range(1, 5):
        with tempfile.TemporaryDirectory() as tmp:
            wav = os.path.join(tmp, "silence.wav")
            with wave.open(wav, "wb") as w:
                w.setnchannels(1)
                w.setsampwidth(2)
                w.setframerate(RATE)
                w.writeframes(bytes(RATE * seconds * 2))
            subprocess.run(["oggenc", "-Q", "-o", out_path("Songs/%d" % i, ".ogg"), wav], check=True)
        body = string("%d.ogg" % i) + varint(2) + struct.pack("<i", seconds * 1000)
        xnb("Songs/%d" % i, [READER + "SongReader", READER + "Int32Reader"], body)


# ---------------------------------------------------------------- effects (MGFX stand-ins)

QUAD_VS = """#ifdef GL_ES
precision highp float;
precision mediump int;
#endif

uniform vec4 posFixup;
attribute vec4 vs_v0;
attribute vec4 vs_v1;
varying vec4 vTexCoord0;

void main()
{
	gl_Position = vs_v0;
	vTexCoord0.xy = vs_v1.xy;
	gl_Position.y = gl_Position.y * posFixup.y;
	gl_Position.xy += posFixup.zw * gl_Position.ww;
	gl_Position.z = gl_Position.z * 2.0 - gl_Position.w;
}
"""

QUAD_PS = """#ifdef GL_ES
precision mediump float;
precision mediump int;
#endif

uniform sampler2D ps_s0;
varying vec4 vTexCoord0;

void main()
{
	gl_FragColor = vec4(texture2D(ps_s0, vTexCoord0.xy).rgb, 1.0);
}
"""

SKY_PS = """#ifdef GL_ES
precision mediump float;
precision mediump int;
#endif

uniform vec4 ps_uniforms_vec4[1];

void main()
{
	gl_FragColor = vec4(ps_uniforms_vec4[0].xyz, 1.0);
}
"""

SPRITE_PS = """#ifdef GL_ES
precision mediump float;
precision mediump int;
#endif

uniform sampler2D ps_s0;
varying vec4 vFrontColor;
varying vec4 vTexCoord0;

void main()
{
	gl_FragColor = texture2D(ps_s0, vTexCoord0.xy) * vFrontColor;
}
"""

# Parameter classes and types of MonoGame's EffectParameterClass / EffectParameterType.
TYPES = {"float": (0, 3, 1, 1), "Vector2": (1, 3, 1, 2), "Vector3": (1, 3, 1, 3),
         "Vector4": (1, 3, 1, 4), "Texture2D": (3, 7, 0, 0)}


def shader(is_vertex, code, sampler_param=None, cbuffers=(), attributes=()):
    out = struct.pack("<?i", is_vertex, len(code)) + code.encode("ascii")
    if sampler_param is None:
        out += bytes([0])
    else:
        # Sampler2D in texture and sampler slot 0, no state of its own.
        out += bytes([1, 0, 0, 0, 0]) + string("ps_s0") + bytes([sampler_param])
    out += bytes([len(cbuffers)] + list(cbuffers))
    out += bytes([len(attributes)])
    for attr_name, usage in attributes:
        out += string(attr_name) + bytes([usage, 0]) + struct.pack("<h", 0)
    return out


def effect(name, params, kind, shown=None):
    """kind is "sprite" (pixel shader for SpriteBatch), "quad" (shows the texture parameter
    `shown`) or "sky" (shows SkyColor)."""
    if kind == "sprite":
        params = [("Texture", "Texture2D")] + params
        shown = "Texture"
    names = [p[0] for p in params]
    cbuffers = b""
    shaders = []
    if kind == "sky":
        cbuffers = struct.pack("<i", 1) + string("ps_uniforms_vec4") + struct.pack("<hi", 16, 1)
        cbuffers += struct.pack("<iH", names.index("SkyColor"), 0)
        pixel = shader(False, SKY_PS, cbuffers=[0])
    else:
        cbuffers = struct.pack("<i", 0)
        pixel = shader(False, SPRITE_PS if kind == "sprite" else QUAD_PS, names.index(shown))
    shaders.append(pixel)
    if kind != "sprite":
        shaders.append(shader(True, QUAD_VS, attributes=[("vs_v0", 0), ("vs_v1", 2)]))

    body = cbuffers + struct.pack("<i", len(shaders)) + b"".join(shaders)
    body += struct.pack("<i", len(params))
    for param_name, param_type in params:
        cls, typ, rows, cols = TYPES[param_type]
        body += bytes([cls, typ]) + string(param_name) + string("") + struct.pack("<i", 0)
        body += bytes([rows, cols]) + struct.pack("<ii", 0, 0) + bytes(4 * rows * cols)
    vertex_index = 1 if kind != "sprite" else -1
    body += struct.pack("<i", 1) + string("Technique1") + struct.pack("<i", 0)
    body += struct.pack("<i", 1) + string("Pass1") + struct.pack("<iii", 0, vertex_index, 0)
    body += bytes([0, 0, 0])

    # The effect key names the effect in the device's effect cache, so each one needs its own.
    key = zlib.crc32(name.encode("ascii") + body) & 0x7FFFFFFF
    mgfx = b"MGFX" + bytes([10, 0]) + struct.pack("<i", key) + body + b"MGFX"
    xnb("Shaders/" + name, [READER + "EffectReader"], struct.pack("<I", len(mgfx)) + mgfx)


def effects():
    effect("FullScreen", [("HalfPixel", "Vector2"), ("Image", "Texture2D")], "quad", "Image")
    effect("MenuEffect", [], "sprite")
    effect("GBuffer", [], "sprite")
    effect("Sky", [("AtmosphereColor", "Vector3"), ("SkyColor", "Vector3"), ("AspectRatio", "float"),
                   ("StarBrightness", "float"), ("Screen", "Vector2"), ("StarTexture", "Texture2D"),
                   ("Altitude", "float"), ("SunPos", "Vector2"), ("SunScreenPos", "Vector2"),
                   ("CamPos", "Vector2"), ("Ceiling", "float")], "sky")
    effect("Light", [("Ambient", "float")], "sprite")
    effect("GodRays", [("gIntensity", "float"), ("QuadTexelOffsets", "Vector2"),
                       ("sceneTexture", "Texture2D"), ("gCX", "float"), ("gCY", "float")],
           "quad", "sceneTexture")
    effect("FinalCombine", [("halfPixel", "Vector2"), ("ScreenTexture", "Texture2D"),
                            ("TunnelAmount", "float")], "quad", "ScreenTexture")
    effect("Ripple", [("Wind", "Vector2"), ("Ripple", "Texture2D"), ("SkyColor", "Vector4"),
                      ("Light", "float"), ("Time", "float")], "sprite")
    for name in ["Story/Distortion", "Story/Fade", "Story/WipeEffect"]:
        effect(name, [("TransitionPosition", "float")], "sprite")


if __name__ == "__main__":
    textures()
    gradient()
    sounds()
    songs()
    effects()
