using System;
using System.Drawing.Drawing2D;
using System.Collections.Generic;
using System.Drawing;

namespace GLChart
{
    public class Axis
    {
        public float Width = 2;
        /// <summary>
        /// Автоматическая установка границ оси согласно минимальному и максимальному значению 
        /// всех серий
        /// </summary>
        public bool Automatic = true;
        public string Title;
        /// <summary>
        /// Минимальное значение которое может достигать ось
        /// </summary>
        public double Minimum;
        /// <summary>
        /// Максимальное значение которое может достигать ось
        /// </summary>
        public double Maximum;
        /// <summary>
        /// Насколько может быть существенным изменение границы по сравнению с шириной осью.
        /// Если сместить любую границу на Increment, то обновления отображения не произойдет
        /// Как только изменения превысят Increment, то тогда произойдет обновление отображения
        /// </summary>
        public double Increment;

        /// <summary>
        /// Фактический размер оси в пикселях по выбранному направлению
        /// </summary>
        public float Size;

        /// <summary>
        /// Смещение оси относительно краёв клиентской области
        /// </summary>
        public float Position;

        /// <summary>
        /// Рисовать ли подписи на этой оси?
        /// </summary>
        public bool ShowLabels = true;
        /// <summary>
        /// Рисовать ли риски на этой оси?
        /// </summary>
        public bool ShowTicks = true;

        /// <summary>
        /// Ось представляет собой время
        /// </summary>
        public bool DateTime = false;

        /// <summary>
        /// Ось представляет собой логарифмическую шкалу
        /// </summary>
        public bool Logarithmic = false;
        /// <summary>
        /// Используется если ось логарифмическая
        /// </summary>
        public double LogBase = 10;

        /// <summary>
        /// Расстояние в единицах значений между подписями на оси.
        /// Метод подбора: нужно разделить длину оси в пикселях на
        /// предполагаемое расстояние в пикселях между подписями.
        /// Полученный результат нужно округлить до ближайшего значения из
        /// Ряда: 1,2,5,10,20,50,100,200...
        /// С этим значением вызывайте функцию GetLabelsStep
        /// Результат GetLabelsStep = LabelsStep
        /// </summary>
        public double LabelsStep;

        /// <summary>
        /// Формат подписей оси. Пример: #,##0.00000
        /// </summary>
        public string LabelsFormat;
        /// <summary>
        /// Цвет линий основной сетки
        /// </summary>
        public Color GridColor = Color.FromArgb(64, 64, 64);
        /// <summary>
        /// Цвет линий дополнительной сетки
        /// </summary>
        public Color MinorGridColor = Color.FromArgb(32, 32, 32);
        /// <summary>
        /// Количество делений дополнительной сетки
        /// </summary>
        public int MinorTickCount;


        /// <summary>
        /// Знак с которой отсчитывает координаты ось. Для вертикальных осей для увеличения координат вниз 
        /// нужно задать Sign=-1
        /// </summary>
        internal float Sign = 1;

        /// <summary>
        /// Начало отсчета координат
        /// </summary>
        internal float ScreenStart;
        /// <summary>
        /// Начальная граница видимой зоны. Используется при анимации
        /// </summary>
        internal double VisibleMinimum;
        /// <summary>
        /// Конечная граница видимой зоны. Используется при анимации
        /// </summary>
        internal double VisibleMaximum;

        /// <summary>
        /// Положение шкалы
        /// </summary>
        internal List<float> LabelsPos = new List<float>();
        /// <summary>
        /// Значения в точках для шкалы
        /// </summary>
        internal List<string> LabelsValues = new List<string>();
        /// <summary>
        /// Label value cache kept next to LabelsPos and LabelsValues.
        /// </summary>
        internal List<double> LabelsCashe = new List<double>();

        /// <summary>
        /// Дополнительное расстояние между точек шкалы
        /// </summary>
        internal float MinorTickStep;
        /// <summary>
        /// Смещение для графика за границы отображения на оси
        /// </summary>
        internal float PositionShift;

        internal VerticalAxis verticalAxis;
        internal HorizontalAxis horizontalAxis;

        /// <summary>
        /// Перевод координаты на оси в её значение
        /// </summary>
        /// <param name="pos"></param>
        /// <returns></returns>
        public double ScreenToValue(float pos)
        {
            var range = VisibleMaximum - VisibleMinimum;
            return VisibleMinimum + Sign * range * (pos - ScreenStart) / Size;
        }

        /// <summary>
        /// Перевод значения на оси в её координату
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public float ValueToScreen(double value)
        {
            var range = VisibleMaximum - VisibleMinimum;
            return (float)(ScreenStart + Sign * Size * (value - VisibleMinimum) / range);
        }

    }
}
