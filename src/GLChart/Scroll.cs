/*
 * Keeps a scroll window over the full data range as fractions: Shift is the window's start and
 * Interval is its width, both within [0,1]. With Animate on, SetShift and WheelProcess write the
 * targets TrueShift and TrueInterval. AnimateProcess, called once per frame, then moves Shift and
 * Interval toward those targets. It uses a weighted moving average, drag inertia and an edge
 * squeeze driven by Overshift. AnimCheck samples the drag speed and reports whether another frame
 * is needed.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Drawing;

namespace GLChart
{
    public class Scroll
    {
        /// <summary>
        /// Ширина ползунка
        /// </summary>
        public int Width = 10;
        /// <summary>
        /// Сдвиг ползунка по горизонтали, входит в диапазон [0,1]
        /// </summary>
        public double Shift;
        /// <summary>
        /// Размеры ползунка, входит в диапазон [0,1]
        /// </summary>
        public double Interval = 1;
        /// <summary>
        /// Истинное значение размера ползунка. При зажатом ЛКМ на самом графике
        /// </summary>
        public double TrueInterval = 1;
        public System.Drawing.RectangleF Rect;
        public bool MouseDown = false;
        public bool MouseDownChart = false;
        public double MouseDownPos;
        #region Анимация движения при резкой остановке
        // Сглаживание перехода Shift к TrueShift и Interval к TrueInterval
        // за N кадров, с весами окна Ханна
        public bool Animate = false;
        public double TrueShift = 0;
        internal System.Diagnostics.Stopwatch SpeedTimer = new System.Diagnostics.Stopwatch();
        public double Overshift = 0;
        internal double Speed = 0;
        internal double StartSpeed = 0;
        static readonly int N = 20;
        /// <summary>
        /// Moving-average weights run from the oldest sample to the newest. They form a rising half
        /// cosine, from 0 for the oldest to 2/N = 0.1 for the newest. The N weights sum to 1, so a
        /// steady input is returned unchanged.
        /// </summary>
        readonly double[] AnimWindow = Enumerable.Range(0, N)
            .Select(x => (Math.Cos(Math.PI * (N - 1 - x) / (N - 1)) + 1) / N)
            .ToArray();
        List<double> AnimSBuffer;
        List<double> AnimIBuffer;
        internal double LastSpeedShift;
        internal double LastShift;
        public void AnimateProcess()
        {
            if (Animate)
            {
                if (!MouseDownChart)
                {
                    // Each call shrinks the squeeze by 20% plus a small constant toward zero, and
                    // snaps it to zero once it is below 0.001.
                    if (Math.Abs(Overshift) > 0.001)
                        Overshift = Overshift * 0.8 - 0.0001 * Math.Sign(Overshift);
                    else
                        Overshift = 0;

                    if (Speed != 0)
                    {
                        // Each call slows the inertia by 4% of the starting speed. It stops once
                        // the speed would change sign or drop under 8% of that start, so a flick
                        // coasts for about 23 calls.
                        var newSpeed = Speed - 0.04 * StartSpeed;
                        if (newSpeed * Speed < 0 || Math.Abs(newSpeed) < 0.08 * Math.Abs(StartSpeed)) newSpeed = 0;
                        Speed = newSpeed;
                    }

                    if (Overshift != 0)
                        Speed = 0;

                    TrueShift += Speed;
                    if (TrueShift < 0)
                    {
                        TrueShift = 0;
                        Speed = 0;
                    }
                    if (TrueShift + TrueInterval > 1)
                    {
                        TrueShift = 1 - TrueInterval;
                        Speed = 0;
                    }
                }
                var cs = TrueShift;
                var ci = TrueInterval;

                // On first use the buffers are filled with the current value, so the first frame
                // does not glide in from zero.
                if (AnimSBuffer == null)
                    AnimSBuffer = Enumerable.Repeat(cs, N).ToList();
                if (AnimIBuffer == null)
                    AnimIBuffer = Enumerable.Repeat(TrueInterval, N).ToList();

                AnimSBuffer.RemoveAt(0);
                AnimIBuffer.RemoveAt(0);
                AnimSBuffer.Add(cs);
                AnimIBuffer.Add(ci);

                cs = 0; ci = 0;
                for (int i = 0; i < AnimSBuffer.Count; i++)
                    cs += AnimSBuffer[i] * AnimWindow[i];
                for (int i = 0; i < AnimIBuffer.Count; i++)
                    ci += AnimIBuffer[i] * AnimWindow[i];

                this.Shift = cs;
                this.Interval = ci;

                // A negative Overshift narrows the window and keeps its start. A positive one
                // narrows it and pins it to the right edge: TrueInterval 0.5 and Overshift 0.2
                // give Interval 0.4 and Shift 0.6.
                if (Overshift < 0)
                {
                    Interval = TrueInterval * (1 + Overshift);
                }
                else if (Overshift > 0)
                {
                    Interval = TrueInterval * (1 - Overshift);
                    Shift = 1 - Interval;
                }

                // While coasting, smoothing is bypassed and the shift history is overwritten. When
                // the speed reaches zero, the average then starts from where the window stopped
                // instead of gliding back.
                if (Speed != 0)
                {
                    Interval = TrueInterval;
                    Shift = TrueShift;
                    for (int i = 0; i < AnimSBuffer.Count; i++)
                    {
                        AnimSBuffer[i] = TrueShift;
                    }
                }
            }
        }
        public bool AnimCheck()
        {
            // Выводим скорость в переменную
            if (SpeedTimer.ElapsedMilliseconds > 20)
            {
                // Speed is the change in Shift over an interval longer than 20 ms. It is stored
                // only while the chart itself is dragged, so on release the last sample becomes
                // the starting speed for coasting.
                var speed = Shift - LastSpeedShift;
                LastSpeedShift = Shift;
                if (MouseDown || Overshift != 0) speed = 0;

                if (MouseDownChart)
                {
                    Speed = speed;
                    StartSpeed = speed;
                }

                SpeedTimer.Restart();
            }

            // Another frame is needed while squeezing or coasting, or while the history buffers
            // still hold differing values, meaning the average has not settled.
            if (Overshift != 0 || Speed != 0)
                return true;
            if (AnimSBuffer == null || AnimIBuffer == null)
                return false;

            for (int i = 1; i < AnimSBuffer.Count; i++)
                if (AnimSBuffer[0] != AnimSBuffer[i])
                    return true;

            for (int i = 1; i < AnimIBuffer.Count; i++)
                if (AnimIBuffer[0] != AnimIBuffer[i])
                    return true;

            return false;
        }
        /// <summary>
        /// Метод для принудительной установки состояния ползунка. Без анимации
        /// </summary>
        /// <param name="shift"></param>
        /// <param name="overshift"></param>
        public void SetShift(double shift, double overshift)
        {
            // Shift and TrueShift are set together so the new position applies at once. The speed
            // since the previous sample is taken here as well, and this method starts the
            // SpeedTimer that AnimCheck reads.
            Shift = shift;
            TrueShift = shift;
            Overshift = overshift;

            // Выводим скорость в переменную
            var speed = Shift - LastSpeedShift;
            LastSpeedShift = Shift;
            if (MouseDown || overshift != 0) speed = 0;
            Speed = speed;
            StartSpeed = speed;

            if (!SpeedTimer.IsRunning)
                SpeedTimer.Start();
            else
                SpeedTimer.Restart();

            if (overshift < 0)
            {
                Interval = TrueInterval * (1 + overshift);
            }
            else if (overshift > 0)
            {
                Interval = TrueInterval * (1 - overshift);
                Shift = 1 - Interval;
            }


            // Refilling the shift history with the new position keeps AnimateProcess from
            // averaging back toward older positions.
            if (AnimSBuffer != null)
            {
                for (int i = 0; i < AnimSBuffer.Count; i++)
                {
                    AnimSBuffer[i] = Shift;
                }
            }
        }
        #endregion
        /// <summary>
        /// Метод обработки вращения колеса мыши, позиция указывает на место где сейчас находится указатель мышки
        /// </summary>
        /// <param name="WheelPosition"></param>
        /// <param name="Delta"></param>
        public void WheelProcess(double WheelPosition, int Delta)
        {
            // WheelPosition is the cursor's place inside the visible window, as a fraction of its
            // width, so shift becomes the absolute position under the cursor.
            double shift = this.Shift + this.Interval * WheelPosition;
            double interval = this.Interval;
            if (Animate)
            {
                shift = this.TrueShift + this.TrueInterval * WheelPosition;
                interval = this.TrueInterval;
            }
            // A positive Delta zooms in to 80% of the width. Any other value zooms out by 1.25,
            // capped at the full range.
            if (Delta > 0)
            {
                interval = interval * 0.8;
            }
            else
            {
                if (interval >= 1)
                {
                    // размер остается прежним
                }
                else
                {
                    interval = interval * 1.25;
                    if (interval > 1)
                        interval = 1;
                }
            }
            // The start moves so the same absolute position stays under the cursor. Example: Shift
            // 0.2, Interval 0.5 and WheelPosition 0.5 give an anchor of 0.45; zooming in gives
            // 0.4, so the new start is 0.25.
            shift -= interval * WheelPosition;
            if (shift < 0)
            {
                shift = 0;
            }
            if (shift + interval > 1)
            {
                shift = 1 - interval;
            }
            if (Animate)
            {
                TrueShift = shift;
                TrueInterval = interval;
                AnimateProcess();
            }
            else
            {
                this.Shift = shift;
                this.Interval = interval;
            }
        }
    }
}
