/*
 * Connects the chart to Windows and OpenGL. InitGL takes the window's device context, sets a
 * double-buffered pixel format, creates a rendering context and makes it current, and stops unless
 * GL_VERSION reports major version 3 or higher. Only then does LoadFunctions fill the static
 * delegate fields through wglGetProcAddress, which needs a current context. CompileProgram then
 * builds the colour and texture programs, and two vertex arrays are configured for the layouts
 * that the drawing code writes. The delegates are static, so every chart instance shares them, and
 * each InitGL call assigns them again. GLCreateTexture uploads a Bitmap into a new texture of
 * whatever context is current.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace GLChart
{
    /// <summary>
    /// Windows and OpenGL calls of the chart: the context on the control's window (user32, gdi32,
    /// opengl32), OpenGL 1.1 from opengl32.dll, everything newer through wglGetProcAddress.
    /// </summary>
    public partial class GLChart
    {
        /// <summary>
        /// Managed mirror of the Win32 pixel format descriptor. Sequential layout and this exact
        /// field order must match the native structure, because it is passed by reference to
        /// ChoosePixelFormat and SetPixelFormat.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        struct PIXELFORMATDESCRIPTOR
        {
            public ushort nSize;
            public ushort nVersion;
            public uint dwFlags;
            public byte iPixelType;
            public byte cColorBits;
            public byte cRedBits, cRedShift, cGreenBits, cGreenShift, cBlueBits, cBlueShift;
            public byte cAlphaBits, cAlphaShift;
            public byte cAccumBits, cAccumRedBits, cAccumGreenBits, cAccumBlueBits, cAccumAlphaBits;
            public byte cDepthBits;
            public byte cStencilBits;
            public byte cAuxBuffers;
            public byte iLayerType;
            public byte bReserved;
            public uint dwLayerMask, dwVisibleMask, dwDamageMask;
        }

        /// <summary>
        /// Combined into dwFlags to request a format a window can draw to with OpenGL,
        /// double-buffered so that OnPaint can finish each frame with SwapBuffers.
        /// </summary>
        const uint PFD_DOUBLEBUFFER = 0x01, PFD_DRAW_TO_WINDOW = 0x04, PFD_SUPPORT_OPENGL = 0x20;

        [DllImport("user32.dll")]
        static extern IntPtr GetDC(IntPtr hWnd);
        [DllImport("user32.dll")]
        static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);
        [DllImport("gdi32.dll")]
        static extern int ChoosePixelFormat(IntPtr hdc, ref PIXELFORMATDESCRIPTOR ppfd);
        [DllImport("gdi32.dll")]
        static extern bool SetPixelFormat(IntPtr hdc, int format, ref PIXELFORMATDESCRIPTOR ppfd);
        [DllImport("gdi32.dll")]
        static extern bool SwapBuffers(IntPtr hdc);
        [DllImport("opengl32.dll")]
        static extern IntPtr wglCreateContext(IntPtr hdc);
        [DllImport("opengl32.dll")]
        static extern bool wglMakeCurrent(IntPtr hdc, IntPtr hglrc);
        [DllImport("opengl32.dll")]
        static extern bool wglDeleteContext(IntPtr hglrc);
        /// <summary>
        /// The entry point name is marshalled as single-byte characters. The function returns zero
        /// for a name the current context does not provide.
        /// </summary>
        [DllImport("opengl32.dll", CharSet = CharSet.Ansi)]
        static extern IntPtr wglGetProcAddress(string name);

        /// <summary>
        /// Public or internal so that GLTexture, a separate class, can bind and upload textures
        /// through GLChart.
        /// </summary>
        public const uint GL_TEXTURE_2D = 0x0DE1;
        const uint GL_LINES = 0x0001, GL_TRIANGLES = 0x0004, GL_POINTS = 0x0000;
        const uint GL_COLOR_BUFFER_BIT = 0x4000, GL_BLEND = 0x0BE2, GL_SCISSOR_TEST = 0x0C11, GL_MULTISAMPLE = 0x809D;
        const uint GL_SRC_ALPHA = 0x0302, GL_ONE_MINUS_SRC_ALPHA = 0x0303;
        internal const uint GL_UNSIGNED_BYTE = 0x1401, GL_RGBA = 0x1908, GL_BGRA = 0x80E1;
        const uint GL_UNSIGNED_INT = 0x1405, GL_FLOAT = 0x1406, GL_VERSION = 0x1F02;
        const uint GL_TEXTURE_MIN_FILTER = 0x2801, GL_TEXTURE_MAG_FILTER = 0x2800, GL_LINEAR = 0x2601;
        const uint GL_TEXTURE_WRAP_S = 0x2802, GL_TEXTURE_WRAP_T = 0x2803, GL_CLAMP_TO_EDGE = 0x812F;
        const uint GL_ARRAY_BUFFER = 0x8892, GL_ELEMENT_ARRAY_BUFFER = 0x8893, GL_STREAM_DRAW = 0x88E0;
        const uint GL_FRAGMENT_SHADER = 0x8B30, GL_VERTEX_SHADER = 0x8B31, GL_COMPILE_STATUS = 0x8B81, GL_LINK_STATUS = 0x8B82;

        [DllImport("opengl32.dll")]
        public static extern void glBindTexture(uint target, uint texture);
        [DllImport("opengl32.dll")]
        internal static extern void glGenTextures(int n, out uint textures);
        [DllImport("opengl32.dll")]
        static extern void glTexParameteri(uint target, uint pname, uint param);
        [DllImport("opengl32.dll")]
        internal static extern void glTexImage2D(uint target, int level, uint internalformat, int width, int height, int border, uint format, uint type, IntPtr pixels);
        [DllImport("opengl32.dll")]
        static extern void glCopyTexImage2D(uint target, int level, uint internalformat, int x, int y, int width, int height, int border);
        [DllImport("opengl32.dll")]
        static extern IntPtr glGetString(uint name);
        [DllImport("opengl32.dll")]
        static extern void glViewport(int x, int y, int width, int height);
        [DllImport("opengl32.dll")]
        static extern void glScissor(int x, int y, int width, int height);
        [DllImport("opengl32.dll")]
        static extern void glClearColor(float r, float g, float b, float a);
        [DllImport("opengl32.dll")]
        static extern void glClear(uint mask);
        [DllImport("opengl32.dll")]
        static extern void glEnable(uint cap);
        [DllImport("opengl32.dll")]
        static extern void glDisable(uint cap);
        [DllImport("opengl32.dll")]
        static extern void glBlendFunc(uint sfactor, uint dfactor);
        [DllImport("opengl32.dll")]
        static extern void glLineWidth(float width);
        [DllImport("opengl32.dll")]
        static extern void glPointSize(float size);
        [DllImport("opengl32.dll")]
        static extern void glDrawArrays(uint mode, int first, int count);
        [DllImport("opengl32.dll")]
        static extern void glDrawElements(uint mode, int count, uint type, IntPtr indices);

        /// <summary>
        /// Signatures for entry points that opengl32.dll does not export directly. One delegate
        /// type serves every function with the same parameter list; for example, glUintF covers
        /// compile, link, use program, bind vertex array and enable attribute.
        /// </summary>
        delegate uint glCreateShaderF(uint type);
        delegate void glShaderSourceF(uint shader, int count, string[] source, int[] length);
        delegate void glUintF(uint id);
        delegate void glAttachShaderF(uint program, uint shader);
        delegate void glGetivF(uint id, uint pname, out int param);
        delegate uint glCreateProgramF();
        delegate int glGetUniformLocationF(uint program, string name);
        delegate void glUniform2fF(int location, float x, float y);
        delegate void glUniform4fvF(int location, int count, float[] v);
        delegate void glGenF(int n, out uint id);
        delegate void glBindBufferF(uint target, uint buffer);
        /// <summary>
        /// Two delegates bind the same glBufferData, so that float vertex arrays and uint index
        /// arrays can each be passed as a typed array. The size argument is in bytes, not elements.
        /// </summary>
        delegate void glBufferDataF(uint target, IntPtr size, float[] data, uint usage);
        delegate void glBufferDataIF(uint target, IntPtr size, uint[] data, uint usage);
        delegate void glVertexAttribPointerF(uint index, int size, uint type, bool normalized, int stride, IntPtr pointer);

        /// <summary>
        /// Filled by LoadFunctions and null before it runs, so nothing that draws may run while
        /// GLOK is false.
        /// </summary>
        static glCreateShaderF glCreateShader;
        static glShaderSourceF glShaderSource;
        static glUintF glCompileShader, glLinkProgram, glUseProgram, glBindVertexArray, glEnableVertexAttribArray;
        static glAttachShaderF glAttachShader;
        static glGetivF glGetShaderiv, glGetProgramiv;
        static glCreateProgramF glCreateProgram;
        static glGetUniformLocationF glGetUniformLocation;
        static glUniform2fF glUniform2f;
        static glUniform4fvF glUniform4fv;
        static glGenF glGenBuffers, glGenVertexArrays;
        static glBindBufferF glBindBuffer;
        static glBufferDataF glBufferData;
        static glBufferDataIF glBufferDataI;
        static glVertexAttribPointerF glVertexAttribPointer;

        // Linear filtering and clamped edges for the bound texture (bitmaps and the blur copy).
        internal static void SetTextureParameters()
        {
            // Both filters are linear because the default minifying filter uses mipmaps, and a
            // texture with only level 0 would then be incomplete and sample as black. These calls
            // act on the texture currently bound to GL_TEXTURE_2D.
            glTexParameteri(GL_TEXTURE_2D, GL_TEXTURE_MIN_FILTER, GL_LINEAR);
            glTexParameteri(GL_TEXTURE_2D, GL_TEXTURE_MAG_FILTER, GL_LINEAR);
            glTexParameteri(GL_TEXTURE_2D, GL_TEXTURE_WRAP_S, GL_CLAMP_TO_EDGE);
            glTexParameteri(GL_TEXTURE_2D, GL_TEXTURE_WRAP_T, GL_CLAMP_TO_EDGE);
        }

        static T GetProc<T>(string name)
        {
            // If the name is unknown, wglGetProcAddress gives zero and
            // GetDelegateForFunctionPointer throws. InitGL's catch then leaves GLOK false.
            return Marshal.GetDelegateForFunctionPointer<T>(wglGetProcAddress(name));
        }

        /// <summary>
        /// Must run after wglMakeCurrent, because the addresses returned belong to the context that
        /// is current.
        /// </summary>
        static void LoadFunctions()
        {
            glCreateShader = GetProc<glCreateShaderF>("glCreateShader");
            glShaderSource = GetProc<glShaderSourceF>("glShaderSource");
            glCompileShader = GetProc<glUintF>("glCompileShader");
            glLinkProgram = GetProc<glUintF>("glLinkProgram");
            glUseProgram = GetProc<glUintF>("glUseProgram");
            glBindVertexArray = GetProc<glUintF>("glBindVertexArray");
            glEnableVertexAttribArray = GetProc<glUintF>("glEnableVertexAttribArray");
            glAttachShader = GetProc<glAttachShaderF>("glAttachShader");
            glGetShaderiv = GetProc<glGetivF>("glGetShaderiv");
            glGetProgramiv = GetProc<glGetivF>("glGetProgramiv");
            glCreateProgram = GetProc<glCreateProgramF>("glCreateProgram");
            glGetUniformLocation = GetProc<glGetUniformLocationF>("glGetUniformLocation");
            glUniform2f = GetProc<glUniform2fF>("glUniform2f");
            glUniform4fv = GetProc<glUniform4fvF>("glUniform4fv");
            glGenBuffers = GetProc<glGenF>("glGenBuffers");
            glGenVertexArrays = GetProc<glGenF>("glGenVertexArrays");
            glBindBuffer = GetProc<glBindBufferF>("glBindBuffer");
            glBufferData = GetProc<glBufferDataF>("glBufferData");
            // Same entry point as the line above, typed for uint index data so that
            // RenderTexturedTriagnles can upload element indices.
            glBufferDataI = GetProc<glBufferDataIF>("glBufferData");
            glVertexAttribPointer = GetProc<glVertexAttribPointerF>("glVertexAttribPointer");
        }

        // Vertex layouts: colour x, y, r, g, b, a; texture x, y, u, v. Positions are in pixels of
        // the control, uSize turns them into clip space with y down.
        const string ColorVS = @"#version 330 core
layout(location = 0) in vec2 pos;
layout(location = 1) in vec4 color;
uniform vec2 uSize;
out vec4 vColor;
void main() { vColor = color; gl_Position = vec4(pos.x * 2.0 / uSize.x - 1.0, 1.0 - pos.y * 2.0 / uSize.y, 0.0, 1.0); }";
        const string ColorFS = @"#version 330 core
in vec4 vColor;
out vec4 fragColor;
void main() { fragColor = vColor; }";
        /// <summary>
        /// Same pixel mapping as ColorVS. With uSize 800×600, pixel (0,0) becomes clip (-1, 1), the
        /// top-left corner, and (400,300) becomes (0,0), the centre.
        /// </summary>
        const string TextureVS = @"#version 330 core
layout(location = 0) in vec2 pos;
layout(location = 1) in vec2 uv;
uniform vec2 uSize;
out vec2 vUV;
void main() { vUV = uv; gl_Position = vec4(pos.x * 2.0 / uSize.x - 1.0, 1.0 - pos.y * 2.0 / uSize.y, 0.0, 1.0); }";
        /// <summary>
        /// The sampled colour is multiplied by uColor. White leaves bitmaps unchanged, text takes
        /// its colour from uColor, and an alpha below 1 fades the whole quad, which GLBlurRectangle
        /// relies on.
        /// </summary>
        const string TextureFS = @"#version 330 core
in vec2 vUV;
uniform sampler2D uTex;
uniform vec4 uColor;
out vec4 fragColor;
void main() { fragColor = texture(uTex, vUV) * uColor; }";

        /// <summary>
        /// Compiles a vertex and a fragment stage and links them into one program. Returns 0 if
        /// either stage fails to compile or the link fails, and InitGL treats 0 as failure.
        /// </summary>
        static uint CompileProgram(string vs, string fs)
        {
            uint program = glCreateProgram();
            foreach (var s in new[] { new { t = GL_VERTEX_SHADER, src = vs }, new { t = GL_FRAGMENT_SHADER, src = fs } })
            {
                uint shader = glCreateShader(s.t);
                glShaderSource(shader, 1, new[] { s.src }, null);
                glCompileShader(shader);
                glGetShaderiv(shader, GL_COMPILE_STATUS, out int ok);
                // A vertex shader that fails to compile returns here, before the fragment shader
                // is created.
                if (ok == 0) return 0;
                glAttachShader(program, shader);
            }
            glLinkProgram(program);
            glGetProgramiv(program, GL_LINK_STATUS, out int linked);
            return linked == 0 ? 0 : program;
        }

        /// <summary>
        /// Creates the context on the control's window, loads the newer functions and builds the
        /// shaders and buffers. GLOK stays false if any of it fails.
        /// </summary>
        void InitGL()
        {
            // Every early return leaves GLOK false, so OnPaint only clears to black and the mouse
            // handlers ignore input. Exceptions, such as a missing entry point in GetProc, end the
            // same way.
            try
            {
                hDC = GetDC(hWnd);
                var pfd = new PIXELFORMATDESCRIPTOR();
                // The descriptor must carry its own byte size and version 1. The fields left at
                // zero, such as iPixelType, ask for an RGBA, main-plane format.
                pfd.nSize = (ushort)Marshal.SizeOf(pfd);
                pfd.nVersion = 1;
                pfd.dwFlags = PFD_DRAW_TO_WINDOW | PFD_SUPPORT_OPENGL | PFD_DOUBLEBUFFER;
                pfd.cColorBits = 32;
                pfd.cAlphaBits = 8;
                pfd.cDepthBits = 24;
                int format = ChoosePixelFormat(hDC, ref pfd);
                // ChoosePixelFormat returns the closest format the driver offers, or 0 if there is
                // none. A window's pixel format can be set only once.
                if (format == 0 || !SetPixelFormat(hDC, format, ref pfd)) return;
                hRC = wglCreateContext(hDC);
                if (hRC == IntPtr.Zero || !wglMakeCurrent(hDC, hRC)) return;
                // glGetString answers only while a context is current, which the line above
                // ensures.
                string version = Marshal.PtrToStringAnsi(glGetString(GL_VERSION));
                // The version string begins with the major number. The 330 core shaders and vertex
                // arrays need 3 or more, so a string such as "2.1 ..." ends initialisation here.
                if (version == null || version[0] < '3') return;
                LoadFunctions();

                ColorShader = CompileProgram(ColorVS, ColorFS);
                TextureShader = CompileProgram(TextureVS, TextureFS);
                if (ColorShader == 0 || TextureShader == 0) return;
                colorSizeLoc = glGetUniformLocation(ColorShader, "uSize");
                textureSizeLoc = glGetUniformLocation(TextureShader, "uSize");
                textureColorLoc = glGetUniformLocation(TextureShader, "uColor");
                // Sets the tint to white once. Textures then draw unchanged until
                // GLDrawStringFinish or GLBlurRectangle change uColor, and both set it back to
                // white afterwards.
                glUseProgram(TextureShader);
                glUniform4fv(textureColorLoc, 1, white);

                glGenVertexArrays(1, out colorVAO);
                glGenBuffers(1, out colorVBO);
                glBindVertexArray(colorVAO);
                glBindBuffer(GL_ARRAY_BUFFER, colorVBO);
                // Colour layout uses a 24-byte stride, six floats per vertex. Attribute 0 is x, y
                // at offset 0 and attribute 1 is r, g, b, a at byte 8, matching what AddV writes
                // into cv. These calls record colorVBO in colorVAO.
                glVertexAttribPointer(0, 2, GL_FLOAT, false, 24, IntPtr.Zero);
                glVertexAttribPointer(1, 4, GL_FLOAT, false, 24, (IntPtr)8);
                glEnableVertexAttribArray(0);
                glEnableVertexAttribArray(1);

                glGenVertexArrays(1, out textureVAO);
                glGenBuffers(1, out textureVBO);
                glGenBuffers(1, out textureEBO);
                glBindVertexArray(textureVAO);
                glBindBuffer(GL_ARRAY_BUFFER, textureVBO);
                glBindBuffer(GL_ELEMENT_ARRAY_BUFFER, textureEBO);
                // Texture layout uses a 16-byte stride, four floats per vertex: x, y, then u, v at
                // byte 8, as AddTRect writes them. The element buffer bound above is recorded in
                // textureVAO, so drawing only needs the vertex array bound.
                glVertexAttribPointer(0, 2, GL_FLOAT, false, 16, IntPtr.Zero);
                glVertexAttribPointer(1, 2, GL_FLOAT, false, 16, (IntPtr)8);
                glEnableVertexAttribArray(0);
                glEnableVertexAttribArray(1);
                // Unbinding keeps later glBindBuffer calls on the element target from replacing
                // the element buffer that textureVAO holds.
                glBindVertexArray(0);

                // One texture name is reused by every GLBlurRectangle call as the target of its
                // screen copy.
                glGenTextures(1, out blurTexture);
                // Created only after the context is current, with the control's font name at 9
                // points. All axis and legend text uses it.
                font = new GLFont(Font.Name, 9, FontStyle.Regular, GraphicsUnit.Point);
                // One swap now makes the driver take the window's size again before the first frame
                // (Mesa keeps the size it saw at wglMakeCurrent until a swap).
                SwapBuffers(hDC);
                // Set only after every step above has succeeded.
                GLOK = true;
            }
            catch (Exception)
            {
                GLOK = false;
            }
        }

        /// <summary>
        /// Загрузка изображения в текстуру OpenGL текущего контекста
        /// </summary>
        public static uint GLCreateTexture(Bitmap b)
        {
            // Forwards to the Bitmap extension in GLTexture, so it also needs a current context.
            return b.GLCreateTexture();
        }

        /// <summary>
        /// Цвет в виде массива r, g, b, a для вершин
        /// </summary>
        public static float[] GLColor(Color c)
        {
            // Channels are scaled to 0..1 in r, g, b, a order. For example, Color.FromArgb(128,
            // 255, 0, 0) gives {1, 0, 0, 0.502}.
            return new[] { c.R / 255f, c.G / 255f, c.B / 255f, c.A / 255f };
        }
    }

    /// <summary>
    /// Загрузка изображений в текстуры: нужен текущий контекст OpenGL
    /// </summary>
    public static class GLTexture
    {
        /// <summary>
        /// RGBA-текстура из изображения (в текущем контексте OpenGL)
        /// </summary>
        public static uint GLCreateTexture(this Bitmap b)
        {
            // The bits are locked as 32bpp ARGB whatever the bitmap's own format. In memory each
            // pixel is then B, G, R, A bytes, which is why the upload passes GL_BGRA for an RGBA
            // texture.
            var data = b.LockBits(new Rectangle(0, 0, b.Width, b.Height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            GLChart.glGenTextures(1, out uint texture);
            GLChart.glBindTexture(GLChart.GL_TEXTURE_2D, texture);
            GLChart.SetTextureParameters();
            // At 4 bytes a pixel the rows carry no padding, which matches OpenGL's default unpack
            // alignment of 4. Rows go in as stored, top row first, so v = 0 is the bitmap's top.
            GLChart.glTexImage2D(GLChart.GL_TEXTURE_2D, 0, GLChart.GL_RGBA, b.Width, b.Height, 0, GLChart.GL_BGRA, GLChart.GL_UNSIGNED_BYTE, data.Scan0);
            // glTexImage2D has copied the pixels by the time it returns, so the bitmap can be
            // unlocked after unbinding.
            GLChart.glBindTexture(GLChart.GL_TEXTURE_2D, 0);
            b.UnlockBits(data);
            // The caller owns the returned texture name in the context that was current during
            // this call.
            return texture;
        }
    }
}
