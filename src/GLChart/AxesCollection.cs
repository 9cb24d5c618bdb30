namespace GLChart
{
    public class AxesCollection
    {
        /// <summary>
        /// Получение объекта оси для левой вертикальной оси,
        /// для установки мин/макс границ и прочих переменных.
        /// </summary>
        public Axis Left = new Axis();
        /// <summary>
        /// Правая вертикальная ось, без подписей и рисок
        /// </summary>
        public Axis Right = new Axis();
        /// <summary>
        /// Верхняя горизонтальная ось
        /// </summary>
        public Axis Top = new Axis();
        /// <summary>
        /// Получение объекта оси для нижней горизонтальной оси,
        /// для установки мин/макс границ и прочих переменных. 
        /// </summary>
        public Axis Bottom = new Axis();

        /// <summary>
        /// Vertical axes use Sign -1 so larger values are drawn higher. The bottom axis starts as a
        /// date axis covering the last 10 seconds, stored as OLE Automation dates in days.
        /// </summary>
        public AxesCollection()
        {
            Right.ShowLabels = false;
            Right.ShowTicks = false;
            Right.Sign = -1;
            Right.Minimum = 0;
            Right.Maximum = 10;
            Right.verticalAxis = VerticalAxis.Right;

            Left.Sign = -1;
            Left.Minimum = 0;
            Left.Maximum = 10;
            Left.verticalAxis = VerticalAxis.Left;
            
            Bottom.DateTime = true;
            // ToOADate counts days, so 10 seconds is about 0.000116 of a unit on this axis.
            Bottom.Minimum = (System.DateTime.UtcNow.AddSeconds(-10)).ToOADate();
            Bottom.Maximum = System.DateTime.UtcNow.ToOADate();
            Bottom.horizontalAxis = HorizontalAxis.Bottom;

            Top.horizontalAxis = HorizontalAxis.Top;
        }
    }
}
