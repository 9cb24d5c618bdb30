using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Linq;
using System.Drawing.Imaging;

namespace GLChart
{
    /// <summary>
    /// Builds a square texture atlas holding one cell of size Height by Height per glyph, along
    /// with per-glyph metrics and kerning read through Win32 GDI.
    /// </summary>
    public class GLFont
    {
        [DllImport("gdi32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        static extern IntPtr SelectObject(IntPtr hdc, IntPtr obj);

        [DllImport("gdi32.dll")]
        static extern bool DeleteObject([In] IntPtr hObject);

        [DllImport("gdi32.dll")]
        static extern bool GetCharABCWidthsFloatW(IntPtr hdc, int iFirstChar, int iLastChar, [Out] ABCFLOAT[] lpABCF);

        [DllImport("gdi32.dll")]
        static extern int GetKerningPairsW(IntPtr hdc, int nNumPairs, [Out] KERNINGPAIR[] lpkrnpair);

        // Структура с шириной частей символа (отступ A, ширина B, отступ C)
        // Заполняется при инициализации шрифта
        struct ABCFLOAT
        {
            public float abcfA;
            public float abcfB;
            public float abcfC;
        }

        // Структура записи о кернинге пары
        struct KERNINGPAIR
        {
            public ushort wFirst;
            public ushort wSecond;
            public int iKernAmount;
        }

        public enum TextAligment
        {
            Right,
            Center,
            Left
        }

        public class GlyphInfo
        {
            public char symbol;
            /// <summary>
            /// Реальная ширина буквы
            /// </summary>
            public int width;
            /// <summary>
            /// Отступ в символе
            /// </summary>
            public int preOffset;
            public int postOffet;
            /// <summary>
            /// Координаты левого верхнего угла атласа с изображением шрифта
            /// </summary>
            public float u;
            /// <summary>
            /// Координаты левого верхнего угла атласа с изображением шрифта
            /// </summary>
            public float v;
            /// <summary>
            /// Коррекция расстаяний между данной буквой и любой другой
            /// </summary>
            public Dictionary<char, int> kerning;
        }

        public struct UnicodeRange
        {
            public int start;
            public int end;
        }

        public int Height;
        public float Texsize;
        public string unicode;
        /// <summary>
        /// ID того где лежит текстура
        /// </summary>
        public uint Texture;
        /// <summary>
        /// Информация о геометричских параметрах буквы в текстуре
        /// </summary>
        public Dictionary<char, GlyphInfo> Glyphs = new Dictionary<char, GlyphInfo>();

        // Функция выгружает парметры кернинга для фонта с IDшником hDC 
        void LoadKerning(IntPtr hDC)
        {
            // Получаем количество пар
            int count = GetKerningPairsW(hDC, 0x7fff, null);

            // Загружаем пары в массив
            KERNINGPAIR[] pairs = new KERNINGPAIR[count];
            GetKerningPairsW(hDC, count, pairs);

            // Для каждого символа сохраняем информацию о его расстояниях от других символов
            for (int i = 0; i < pairs.Length; i++)
            {
                if (pairs[i].iKernAmount != 0)
                {
                    char wFirst = (char)pairs[i].wFirst;
                    char wSecond = (char)pairs[i].wSecond;
                    if (Glyphs.ContainsKey(wFirst))
                    {
                        if (Glyphs[wFirst].kerning == null)
                            Glyphs[wFirst].kerning = new Dictionary<char, int>();
                        // The first kerning amount seen for a pair is kept and later duplicates
                        // are ignored. Pairs for glyphs outside the atlas are skipped.
                        if (!Glyphs[wFirst].kerning.ContainsKey(wSecond))
                            Glyphs[wFirst].kerning.Add(wSecond, pairs[i].iKernAmount);
                    }
                }
            }
        }

        /// <summary>
        /// Создание фонта для размещения в текстуре в памяти
        /// </summary>
        /// <param name="name">Название шрифта доступного в составе OS в которую копируется библиотека</param>
        /// <param name="size">Размер шрифта</param>
        /// <param name="style">Стиль шрифта</param>
        /// <param name="unit">Еденица измерения размера</param>
        /// <param name="ranges">Диапазоны юникод-символов</param>
        /// <param name="symbols">Дополнительные символы</param>
        public GLFont(string name, float size, FontStyle style, GraphicsUnit unit, List<UnicodeRange> ranges, string symbols)
        {
            // The caller's list is extended in place by the added symbols below, so a list passed
            // in comes back changed.
            if (ranges == null)
                ranges = new List<UnicodeRange> { new UnicodeRange {start=32,end=127 }, new UnicodeRange {start=1040,end=1105} };
            // Основные юникод символы - латинский алфавит и русский. Остальное добавляется
            if (symbols == "" || symbols == null)
                symbols = "πφμ°∙№";

            // Подсчитываем количество нужных нам символов
            for (int i = 0; i < symbols.Length; i++)
                ranges.Add(new UnicodeRange { start = symbols[i], end = symbols[i] });

            int glyphCount = 0;
            foreach (var range in ranges)
                glyphCount += range.end - range.start + 1;

            // Создаем шрифт
            var font = new System.Drawing.Font(name, size, style, unit);
            // Находим размер стороны общей текстуры
            int sectionCount = (int)Math.Sqrt(glyphCount) + 1;

            Height = font.Height;
            Texsize = sectionCount * Height;
            // Atlases wider than 2048 pixels are rejected. Example: 13 cells with height 20 gives
            // 260 pixels.
            if (Texsize > 2048)
            {
                font.Dispose();
                throw new Exception(string.Format("Too big font! ({0} {1} -> {2}x{3})", name, size, Texsize, Texsize));
            }

            var b = new Bitmap(sectionCount * Height, sectionCount * Height, PixelFormat.Format32bppArgb);
            var G = Graphics.FromImage(b);
            G.SmoothingMode = SmoothingMode.HighQuality;
            G.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
            var brush = new SolidBrush(Color.Transparent);
            G.FillRectangle(brush, 0, 0, sectionCount * Height - 1, sectionCount * Height - 1);
            int index = 0;
            brush.Dispose();
            brush = new SolidBrush(Color.White);

            // The HFONT must be selected into the DC before asking GDI for ABC widths and kerning.
            // The DC has to be released before drawing with Graphics again.
            var hDC = G.GetHdc();
            var hFont = font.ToHfont();
            var hOldFont = SelectObject(hDC, hFont);

            foreach (var range in ranges)
            {
                int charsCount = range.end - range.start + 1;

                ABCFLOAT[] lpBuffer = new ABCFLOAT[charsCount];

                // Заполняем оцененные координаты каждой буквы в шрифте
                GetCharABCWidthsFloatW(hDC, (char)range.start, (char)range.end, lpBuffer);
                for (int i = range.start; i <= range.end; i++)
                {
                    // Duplicate characters across ranges are skipped, so index counts only unique
                    // glyphs and the atlas cells stay dense.
                    if (!Glyphs.ContainsKey((char)i))
                    {
                        var GI = new GlyphInfo();
                        GI.symbol = (char)i;
                        GI.preOffset = (int)lpBuffer[i - range.start].abcfA;
                        GI.width = (int)lpBuffer[i - range.start].abcfB;
                        GI.postOffet = (int)lpBuffer[i - range.start].abcfC;

                        var x = (index % sectionCount) * Height;
                        var y = (index / sectionCount) * Height;
                        GI.u = x / Texsize; GI.v = y / Texsize;
                        index++;
                        Glyphs.Add((char)i, GI);
                    }
                }
            }
            
            LoadKerning(hDC);

            SelectObject(hDC, hOldFont);
            DeleteObject(hFont);
            G.ReleaseHdc(hDC);

            // Cell positions here are recomputed from dictionary order, which is assumed to match
            // the insertion order used for u and v above.
            for (int i = 0; i < Glyphs.Count; i++)
            {
                GlyphInfo gi = Glyphs.ElementAt(i).Value;
                var x = (i % sectionCount) * Height;
                var y = (i / sectionCount) * Height;
                // The offset shifts each glyph left by a sixth of the cell height and by its A
                // spacing, so it starts at the cell's left edge.
                G.DrawString($"{gi.symbol}", font, brush, x - Height / 6 - gi.preOffset + 1, y);
            }
            Texture = b.GLCreateTexture();
            brush.Dispose();
            G.Dispose();
            b.Dispose();
            font.Dispose();
        }

        public GLFont(string name, float size, FontStyle style, GraphicsUnit unit) :
            this(name, size, style, unit, null, "")
        {   }
    }
}
