using System.Drawing;
using System.Drawing.Drawing2D;

namespace GLChart
{
    /// <summary>
    /// Серия графика в виде линии. 
    /// Базовый класс для SeriesFatLine, SeriesDot, SeriesBar, SeriesArea.
    /// </summary>
    public class SeriesLine
    {
        /// <summary>
        /// Название линии для Легенды
        /// </summary>
        public string Title;
        /// <summary>
        /// Признак видимости линии на графике
        /// </summary>
        public bool Visible;
        /// <summary>
        /// Рисовать ли данную серию в легенде?
        /// </summary>
        public bool ShowInLegend;
        /// <summary>
        /// Количество точек в линии
        /// </summary>
        public int Count;
        /// <summary>
        /// Значения по оси X
        /// </summary>
        public double[] PointsX;
        /// <summary>
        /// Значения по оси Y
        /// </summary>
        public double[] PointsY;
        /// <summary>
        /// Цвет линии
        /// </summary>
        public Color Color;
        /// <summary>
        /// Оси, к которым привязана серия
        /// </summary>
        public VerticalAxis VertAxis = VerticalAxis.Left;
        /// <summary>
        /// Selects which horizontal axis converts PointsX. Stairs is a drawing option that is only
        /// stored here.
        /// </summary>
        public HorizontalAxis HorizAxis = HorizontalAxis.Bottom;
        public bool Stairs;

        internal RectangleF LegendRectangle;

        internal virtual SeriesType Type
        {
            get { return SeriesType.Line; }
        }
        /// <summary>
        /// Создание новой линии с настройками по-умолчанию
        /// 1000 точек по обоим осям
        /// </summary>
        public SeriesLine()
        {
            Visible = true;
            ShowInLegend = true;
            Color = Color.Red;
            Title = "Line";

            // Capacity is fixed at 1000 points unless the arrays are replaced. Count must not
            // exceed their length.
            PointsX = new double[1000];
            PointsY = new double[1000];
        }

        /// <summary>
        /// Добавление точки X,Y в серию
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        public void AddPoint(double x, double y)
        {
            // Points past capacity are dropped silently, with no growth or error.
            if (Count >= PointsX.Length)
                return;

            PointsX[Count] = x;
            PointsY[Count] = y;
            Count++;
        }
    }

    public class SeriesFatLine : SeriesLine
    {
        /// <summary>
        /// Образец линии
        /// </summary>
        public LinePattern Pattern;
        /// <summary>
        /// Ширина линии в пикселях
        /// </summary>
        public float Width;

        public SeriesFatLine()
        {
            Width = 1f;
            Title = "FatLine";
        }
        internal override SeriesType Type
        {
            get { return SeriesType.FatLine; }
        }
    }

    public class SeriesDot : SeriesLine
    {
        /// <summary>
        /// Размер точки
        /// </summary>
        public float DotSize;

        public SeriesDot()
        {
            DotSize = 1f;
            Title = "Dot";
        }
        internal override SeriesType Type
        {
            get { return SeriesType.Dot; }
        }
    }

    public class SeriesBar : SeriesLine
    {
        /// <summary>
        /// Нижнее начало столбцов
        /// </summary>
        public double Origin;
        /// <summary>
        /// Ширина столбцов
        /// </summary>
        public float BarWidth;

        /// <summary>
        /// Номер группы к которой принадлежать данный столбец. Все столбцы из одной группы
        /// расставляются рядом друг с другом.
        /// </summary>
        public int StackGroup;

        /// <summary>
        /// Ширина контура столбца серии
        /// </summary>
        public float OutlineWidth;
        /// <summary>
        /// Цвет контура столбца серии
        /// </summary>
        public Color OutlineColor;


        /// <summary>
        /// Bar layout fields filled outside this class: position within the stack group, group size
        /// and shared width.
        /// </summary>
        internal int StackPos;
        internal int StackCount;
        internal float StackMaxWidth;

        public SeriesBar()
        {
            BarWidth = 100f;
            Title = "Bar";
        }
        internal override SeriesType Type
        {
            get { return SeriesType.Bar; }
        }
    }

    public class SeriesArea : SeriesLine
    {
        /// <summary>
        /// Нижняя граница закрашиваемой фигуры
        /// </summary>
        public double Origin;
        /// <summary>
        /// Толщина контура
        /// </summary>
        public float OutlineWidth;
        /// <summary>
        /// Цвет контура
        /// </summary>
        public Color OutlineColor;

        public SeriesArea()
        {
            Title = "Area";
        }
        internal override SeriesType Type
        {
            get { return SeriesType.Area; }
        }
    }
}
