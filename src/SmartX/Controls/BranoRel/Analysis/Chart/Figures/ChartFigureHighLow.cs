/*
 * Computes High/Low price levels from the chart's bars and draws them as dotted horizontal lines
 * across the chart and as coloured labels on the price scale. OnCalculateScale does all the
 * computation. It walks the bars backward from the newest and finds the extremes of the current
 * day, of the previous day and, when enabled, of the period since BarsDate. It shifts each extreme
 * by deltaLevel price steps and records how many Map positions from the end each line starts.
 * OnPaint and OnPaintVerticalScale only read those fields, so they show whatever the last
 * calculation left. Setters that change the calculation call OnCalculateScale themselves, colour
 * setters rebuild the drawing brushes and pens, and a level at zero or below is never drawn.
 */
namespace SmartX.Controls.BranoRel.Analysis.Chart.Figures
{
	using PelteTra;
	using SmartX.Common;
	using PelraTro.Collections;
	using System;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.ComponentModel;
	using SmartX.Common.Helpers;
	using SmartX.Controls.Helpers;
	using SmartX.Properties;
	using SmartAssembly.Attributes;


	/// <summary>
	/// Chart figure for High/Low levels; a new instance starts hidden, with the scale enabled and
	/// levels drawn from the start of the day.
	/// </summary>
	[DoNotObfuscate]
	[Description("Уровни High/Low")]
	internal class ChartFigureHighLow : ChartFigure
	{
		
		#region Константы и статические поля

		/// <summary>
		/// Название фигуры
		/// </summary>
		public static string FigureName = L.T("Уровни High/Low");

		/// <summary>
		/// Шрифт быстрой разметки, уровни по уровню цен
		/// </summary>
		static Font fontHL = new Font("Microsoft Sans Serif", 7.0F);

		/// <summary>
		/// Точка от которой начинается отрисовка уровней для индикатора
		/// </summary>
		public enum CLANStartPoint : int
		{
			/// <summary>
			/// От точки High/Low
			/// </summary>
			[EnumDisplayName("От значения High/Low")]
			CLPiont = 0,

			/// <summary>
			/// От начала дня/периода
			/// </summary>
			[EnumDisplayName("С начала дня/периода")]
			CLADay,

			/// <summary>
			/// По всему графику
			/// </summary>
			[EnumDisplayName("По всему графику")]
			CLAFull
		}

		#endregion
		
		#region Поля
		
		/// <summary>
		/// High
		/// </summary>
		float high;

		/// <summary>
		/// Low
		/// </summary>
		float low;

		/// <summary>
		/// High пред.
		/// </summary>
		float highPrev;

		/// <summary>
		/// Low пред
		/// </summary>
		float lowPrev;

		/// <summary>
		/// High период
		/// </summary>
		float highPeriod;

		/// <summary>
		/// Low период
		/// </summary>
		float lowPeriod;

		/// <summary>
		/// Цвет уровня High
		/// </summary>
		Color highColor;

		/// <summary>
		/// Фоновый цвет High
		/// </summary>
		Brush highBrush;

		/// <summary>
		/// Цвет High
		/// </summary>
		Pen highPen;

		/// <summary>
		/// Цвет линий High
		/// </summary>
		Pen highLinePen;

		/// <summary>
		/// Цвет уноовня Low 
		/// </summary>
		Color lowColor;

		/// <summary>
		/// Фоновый цвет Low
		/// </summary> 
		Brush lowBrush;

		/// <summary>
		/// Цвет Low
		/// </summary> 
		Pen lowPen;

		/// <summary>
		/// Цвет линий Low
		/// </summary>
		Pen lowLinePen;

		/// <summary>
		/// Цвет текста
		/// </summary>
		Color forecolor;

		/// <summary>
		/// Фоновый цвет текста
		/// </summary>
		Brush forebrush;

		/// <summary>
		/// Показывать уровни за период с даты
		/// </summary>
		bool isbarsDate;

		/// <summary>
		/// Дата для расчета Low/High
		/// </summary>
		DateTime barsDate;

		/// <summary>
		/// Дел уровня
		/// </summary>
		int deltalevel;

		/// <summary>
		/// Формат строки
		/// </summary>
		readonly StringFormat sformat;

		/// <summary>
		/// Дата по умолчанию для расчета
		/// </summary>
		DateTime DefaultDate = DateTime.Now.Date;

		/// <summary>
		/// Для расчета. От куда высчитывать линии
		/// </summary>
		CLANStartPoint startPoint;
		
		/// <summary>
		/// Line start offsets counted back from the end of Map: OnPaint reads Map[Map.Length -
		/// offset], so an offset of 1 means the last Map entry. OnCalculateScale resets them to 1
		/// and clamps them to Map.Length.
		/// </summary>
		int beginxHigh;
		int beginxLow;
		int beginxHighPrev;
		int beginxLowPrev;
		int beginxHighPeriod;
		int beginxLowPeriod;
		#endregion
		
		#region Конструкторы
		
		/// <summary>
		/// Конструктор.
		/// </summary>
		public ChartFigureHighLow() : this(FigureName)
		{
		}

		/// <summary>
		/// Конструктор.
		/// </summary>
		/// <param name="name"> Имя фигуры </param>
		public ChartFigureHighLow(string name) : base(name)
		{
			//Включаем шкалу
			this.EnableScale = true;

			//Устанавливаем цвета
			this.HighColor = highColor.IsEmpty ? Color.FromArgb(255, 192, 192) : highColor;
			this.LowColor = lowColor.IsEmpty ? Color.FromArgb(192, 255, 192) : lowColor;

			//Устанавливаем отрисовку с начала дня
			this.startPoint = CLANStartPoint.CLADay;

			this.Visible = false;
			this.ForeColor = Color.Black;

			//Создаем формат строки
			this.sformat = new StringFormat
			               	{
			               		Alignment = StringAlignment.Near,
			               		LineAlignment = StringAlignment.Center,
			               		FormatFlags = StringFormatFlags.NoClip
			               	};

			// Both current-day levels start at zero, which keeps their lines and labels hidden
			// until OnCalculateScale finds prices.
			SetHighLow(0f, 0f);
			
			// fontHL is static, so each new figure replaces the label font shared by every
			// instance; the size is one point below the chart font setting, e.g. a setting of 9
			// gives 8.
			float newFont = Settings.Default.GraphFont - 1;
			fontHL = new Font("MS Sans Serif", newFont);
		}

		/// <summary>
		/// Rebuilds the shared label font from the current chart font setting, one point smaller,
		/// so every instance picks it up at its next scale paint.
		/// </summary>
		public static void UpdateFontHeight()
		{
			float newFont = Settings.Default.GraphFont - 1;
			fontHL = new Font("MS Sans Serif", newFont);
		}

		#endregion
		
		#region Свойства
		
		/// <summary>
		/// Цвет High
		/// </summary>
		[DisplayName("Цвет High")]
		[Description("Цвет High")]
		public Color HighColor
		{
			get { return highColor; }
			set
			{
				// Each assignment replaces three drawing objects built from the same colour: the
				// brush for the scale label background, the solid pen for the scale tick and the
				// dotted pen for the chart line.
				highColor = value;
				highBrush = new SolidBrush(value);
				highPen = new Pen(value);
				highLinePen = new Pen(value) {DashStyle = DashStyle.Dot};
			}
		}

		/// <summary>
		/// Цвет Low
		/// </summary>
		[DisplayName("Цвет Low")]
		[Description("Цвет Low")]
		public Color LowColor
		{
			get { return lowColor; }
			set
			{
				// Builds the same three drawing objects as HighColor, here from the Low colour.
				lowColor = value;
				lowBrush = new SolidBrush(value);
				lowPen = new Pen(value);
				lowLinePen = new Pen(value) {DashStyle = DashStyle.Dot};
			}
		}

		/// <summary>
		/// Цвет текста
		/// </summary>
		[DisplayName("Цвет текста")]
		[Description("Цвет текста")]
		public Color ForeColor
		{
			get { return forecolor; }
			set
			{
				// The brush built here is the one OnPaintVerticalScale uses for all label text.
				forecolor = value;
				forebrush = new SolidBrush(value);
			}
		}

		/// <summary>
		/// От какой точки начинать отрисовку уровней
		/// </summary>
		[DisplayName("Отрисовка")]
		[Description("От какой точки рисовать уровни")]
		[TypeConverter(typeof(EnumTypeConverter))]
		public CLANStartPoint StartPoint
		{
			get { return startPoint; }
			set
			{
				// Setting the same value does nothing. A new value recomputes because StartPoint
				// decides whether offsets stop at the extreme bar or move to the day boundary.
				if (value == startPoint) return;
				this.startPoint = value;
				this.OnCalculateScale();
			}
		}

		/// <summary>
		/// Отступ от значений Low и High (в пунктах)
		/// </summary>
		[DisplayName("Отступ от уровней")]
		[Description("Отступ от значений уровней (в шагах цены)")]
		public int deltaLevel
		{
			get { return deltalevel; }
			set
			{
				// Clamped to -1000..1000 before recalculating, e.g. 1500 becomes 1000 and -2000
				// becomes -1000.
				deltalevel = Math.Max(-1000, Math.Min(1000, value));
				this.OnCalculateScale();
			}
		}

		/// <summary>
		/// Показывать уровни за период с даты 
		/// </summary>
		[DisplayName("Уровни за период")]
		[Description("Показывать уровни за период с даты")]
		public bool isBarsDate
		{
			get { return isbarsDate; }
			set
			{
				// Enabling makes the calculation fill the period levels; disabling makes it zero
				// them, which hides their lines and labels.
				isbarsDate = value;
				this.OnCalculateScale();
			}
		}

		/// <summary>
		/// Дата для расчета
		/// </summary>
		[DisplayName("Период с ...")]
		[Description("Дата начала расчета")]
		public DateTime BarsDate
		{
			get { return barsDate; }
			set
			{
				// An unchanged date skips the recalculation.
				if ((value.ToString() == "") || (value == barsDate)) return;
				barsDate = value;
				this.OnCalculateScale();
			}
		}

		#endregion
		
		#region Методы обработки событий

		/// <summary>
		/// Установка максимальных и минимальных Low и High
		/// </summary>
		/// <param name="high"> Максимальное value </param>
		/// <param name="low"> Минимальное value </param>
		internal void SetHighLow(float high, float low)
		{
			// Sets only the current-day values; nothing is recalculated or repainted here.
			this.high = high;
			this.low = low;
		}
		
		/// <summary>
		/// Процедура нулевой инициализации данных фигуры
		/// </summary>
		/// <param name="security"> Установить инструмент </param>
		internal void SetSecurity(Security security)
		{
            // Clears all six levels so nothing is drawn for the new instrument until a
            // recalculation finds prices.
            high = 0f;
			low = 0f;
			highPrev = 0f;
			lowPrev = 0f;
			highPeriod = 0f;
			lowPeriod = 0f;
			// Going through the property also runs OnCalculateScale, which can refill the levels
			// at once when a chart is attached.
			this.deltaLevel = 0;
			this.EnableScale = true;
		}

		/// <summary>
		/// This relies on the order of Bar.BarsInterval: only intervals strictly between Full
		/// and Month get levels.
		/// </summary>
		private static bool IsStandard(Bar.BarsInterval interval)
		{
		    return (interval > Bar.BarsInterval.Full && interval < Bar.BarsInterval.Month);
		}

		/// <summary>
		/// Recomputes all levels and line offsets. When no chart box or parent is attached,
		/// previous results stay as they were.
		/// </summary>
		protected internal override void OnCalculateScale()
		{
			if (this.ChartBox == null) return;
			if (this.ChartBox.ChartManager.Parent == null) return;

			var ctlch = this.ChartBox.ChartManager.Parent as ctlChart;
			// Intervals rejected by IsStandard return before any field is changed, so earlier
			// levels remain on screen.
			if (!IsStandard(ctlch.Interval))
			{
				return;
			}

			// Offsets start at 1, the last Map entry, and are replaced below as extremes and day
			// boundaries are found.
			beginxHigh = 1;
			beginxLow = 1;
			beginxHighPrev = 1;
			beginxLowPrev = 1;
			beginxHighPeriod = 1;
			beginxLowPeriod = 1;

			IBarList bars = this.ChartBox.ChartManager.Bars;

			// Sentinels make the first bar examined in each range become that range's running
			// extreme.
			float tempHigh = float.MinValue;
			float tempLow = float.MaxValue;
			float tempHighPrev = float.MinValue;
			float tempLowPrev = float.MaxValue;
			float tempHighPeriod = float.MinValue;
			float tempLowPeriod = float.MaxValue;

			// The current day comes from the close time of the bar before the last one; with one
			// bar or none the loop below does not run.
			DateTime thatDay = bars.Count > 1 ? bars[bars.Count - 2].TimeClose : DateTime.Now;
			DateTime prevDay = bars.Count > 1 ? bars[bars.Count - 2].TimeClose : DateTime.Now;

			// Walks from the newest bar down to index 1; index 0 is never examined, which keeps
			// bars[i - 1] below in range.
			for (int i = bars.Count - 1; i > 0; i--)
			{
				// A bar ends the current day when its close date is earlier than that day, or when
				// it closes at hour 0 of that same date; that bar is the first one the
				// previous-day scan includes.
				if (thatDay.Date > bars[i].TimeClose.Date ||
				    (thatDay.Date == bars[i].TimeClose.Date && bars[i].TimeClose.Hour == 0))
				{
					//Если начало дня - сравниваем теперь с предыдущим днем?
					prevDay = bars[i - 1].TimeClose.Date;

					//Есть предыдущий день!
					for (int ii = i; ii > 0; ii--)
					{
						// Same boundary rule one day further back, with prevDay taken from the bar
						// just before the current-day boundary.
						if (prevDay.Date > bars[ii].TimeClose.Date ||
						    (prevDay.Date == bars[ii].TimeClose.Date && bars[ii].TimeClose.Hour == 0))
						{
							// Outside CLADay mode the previous-day offsets stay at the bars
							// holding the extremes; in CLADay mode they move to the bar where the
							// previous day ends.
							if (startPoint != CLANStartPoint.CLADay)
							{
								break;
							}
							
							beginxHighPrev = bars.Count - ii;
							beginxLowPrev = bars.Count - ii;
							break;
						}
						if (tempHighPrev < bars[ii].High)
						{
							beginxHighPrev = bars.Count - ii + 1;
							tempHighPrev = bars[ii].High;
							// The level is shifted outward by deltaLevel price steps: with High
							// 100.5, MinStep 0.1 and deltaLevel 3 the line sits at 100.8, while
							// low levels move down by the same amount.
							highPrev = bars[ii].High + (float)this.ChartBox.ChartManager.Symbol.MinStep*deltaLevel;
						}

						if (tempLowPrev > bars[ii].Low)
						{
							beginxLowPrev = bars.Count - ii + 1;
							tempLowPrev = bars[ii].Low;
							lowPrev = bars[ii].Low - (float)this.ChartBox.ChartManager.Symbol.MinStep*deltaLevel;
						}
					}

					// The outer loop always stops at the first day boundary, so the previous day
					// is scanned once. In CLADay mode the current-day lines then start at the
					// boundary bar instead of the extreme bar.
					if (startPoint != CLANStartPoint.CLADay)
					{
						break;
					}

					beginxLow = bars.Count - i;
					beginxHigh = bars.Count - i;
					break;
				}
				// high and low change only when a current-day bar is examined; if the boundary is
				// the first bar checked, they keep their earlier values.
				if (tempHigh < bars[i].High)
				{
					// Offset of the extreme bar from the end: with 100 bars and the high at index
					// 97 this gives 4, so OnPaint starts the line at Map[Map.Length - 4].
					beginxHigh = bars.Count - i + 1;
					tempHigh = bars[i].High;
					high = bars[i].High + (float)this.ChartBox.ChartManager.Symbol.MinStep*deltaLevel;

				}

				if (tempLow > bars[i].Low)
				{
					beginxLow = bars.Count - i + 1;
					tempLow = bars[i].Low;
					low = bars[i].Low - (float)this.ChartBox.ChartManager.Symbol.MinStep*deltaLevel;

				}

			}

			// The period scan restarts from the newest bar and shares only deltaLevel and
			// startPoint with the day scans.
			if (isbarsDate)
			{
				for (int i = bars.Count - 1; i > 0; i--)
				{
					// With UseOpenBarTime off, the scan stops at the first bar closing before
					// BarsDate. With it on, bars closing on BarsDate itself also stop it, and a
					// bar closing at hour 0 of BarsDate stops it in either case.
					if ((!Settings.Default.UseOpenBarTime && barsDate.Date > bars[i].TimeClose.Date) ||
					    (Settings.Default.UseOpenBarTime && barsDate.Date >= bars[i].TimeClose.Date) ||
					    (barsDate.Date == bars[i].TimeClose.Date && bars[i].TimeClose.Hour == 0))
					{
						if (startPoint != CLANStartPoint.CLADay)
						{
							break;
						}
						
						// In CLADay mode period lines start at the bar that stopped the scan.
						beginxHighPeriod = bars.Count - i;
						beginxLowPeriod = bars.Count - i;
						break;
					}

					if (tempHighPeriod < bars[i].High)
					{
						beginxHighPeriod = bars.Count - i + 1;
						tempHighPeriod = bars[i].High;
						highPeriod = bars[i].High + (float)this.ChartBox.ChartManager.Symbol.MinStep*deltaLevel;
					}

					if (tempLowPeriod > bars[i].Low)
					{
						beginxLowPeriod = bars.Count - i + 1;
						tempLowPeriod = bars[i].Low;
						lowPeriod = bars[i].Low - (float)this.ChartBox.ChartManager.Symbol.MinStep*deltaLevel;
					}
				}
			}
			else
			{
				// Zeroed levels are skipped by both paint methods.
				highPeriod = 0f;
				lowPeriod = 0f;
			}
			// Clamping keeps Map.Length - offset from going below zero when the scan reached
			// further back than Map's length.
			if (beginxHigh > Map.Length) beginxHigh = Map.Length;
			if (beginxLow > Map.Length) beginxLow = Map.Length;
			if (beginxHighPrev > Map.Length) beginxHighPrev = Map.Length;
			if (beginxLowPrev > Map.Length) beginxLowPrev = Map.Length;
			if (beginxHighPeriod > Map.Length) beginxHighPeriod = Map.Length;
			if (beginxLowPeriod > Map.Length) beginxLowPeriod = Map.Length;
		}
		
		/// <summary>
		/// Draws each level as a dotted line from its start X to the right edge of the chart box;
		/// in CLAFull mode every line starts at X 0.
		/// </summary>
		protected internal override void OnPaint(Graphics g)
		{
			// The nested ifs return only when all six offsets are out of range; if any one is
			// valid, painting goes on.
			if (beginxHigh <= 0 || beginxHigh >= this.Map.Length)
			if (beginxLow <= 0 || beginxLow >= this.Map.Length)
			if (beginxHighPrev <= 0 || beginxHighPrev >= this.Map.Length)
			if (beginxLowPrev <= 0 || beginxLowPrev >= this.Map.Length)
			if (beginxHighPeriod <= 0 || beginxHighPeriod >= this.Map.Length)
			if (beginxLowPeriod <= 0 || beginxLowPeriod >= this.Map.Length)
				return;

			// Turns an offset into a screen X: the Map entry counted from the end, plus
			// ChartBox.Deltax, rounded. The clamped maximum offset Map.Length reads Map[0].
			int mapBegin = (int)Math.Round(this.Map[this.Map.Length - (beginxHigh > this.Map.Length ? this.Map.Length - 1 : beginxHigh)] + this.ChartBox.Deltax);
			int mapBeginLow = (int)Math.Round(this.Map[this.Map.Length - (beginxLow > this.Map.Length ? this.Map.Length - 1 : beginxLow)] + this.ChartBox.Deltax);
			int mapBeginPrev, mapBeginLowPrev, mapBeginPeriod, mapBeginLowPeriod;
			
			if (this.high > 0.0)
			{
				int y = this.ChartBox.GetY(this.high);
				g.DrawLine(highLinePen, StartPoint == CLANStartPoint.CLAFull ? 0 : mapBegin, y, this.ChartBox.Width, y);
			}

			if (this.low > 0.0)
			{
				int yLow = this.ChartBox.GetY(this.low);
				g.DrawLine(lowLinePen, StartPoint == CLANStartPoint.CLAFull ? 0 : mapBeginLow, yLow, this.ChartBox.Width, yLow);
			}

			mapBeginPrev = (int)Math.Round(this.Map[this.Map.Length - (beginxHighPrev > this.Map.Length ? this.Map.Length - 1 : beginxHighPrev)] + this.ChartBox.Deltax);
			// Unlike the current-day lines, previous-day and period lines are also skipped when
			// their start X is not positive.
			if (highPrev > 0.0 && mapBeginPrev > 0)
			{
				int y = this.ChartBox.GetY(highPrev);
				g.DrawLine(highLinePen, StartPoint == CLANStartPoint.CLAFull ? 0 : mapBeginPrev, y, this.ChartBox.Width, y);
			}

			mapBeginLowPrev = (int)Math.Round(this.Map[this.Map.Length - (beginxLowPrev > this.Map.Length ? this.Map.Length - 1 : beginxLowPrev)] + this.ChartBox.Deltax);
			if (lowPrev > 0.0 && mapBeginLowPrev > 0)
			{
				int yLow = this.ChartBox.GetY(lowPrev);
				g.DrawLine(lowLinePen, StartPoint == CLANStartPoint.CLAFull ? 0 : mapBeginLowPrev, yLow, this.ChartBox.Width, yLow);
			}

			mapBeginPeriod = (int)Math.Round(this.Map[this.Map.Length - (beginxHighPeriod > this.Map.Length ? this.Map.Length - 1 : beginxHighPeriod)] + this.ChartBox.Deltax);
			if (highPeriod > 0.0 && mapBeginPeriod > 0)
			{
				int y = this.ChartBox.GetY(highPeriod);
				g.DrawLine(highLinePen, StartPoint == CLANStartPoint.CLAFull ? 0 : mapBeginPeriod, y, this.ChartBox.Width, y);
			}

			mapBeginLowPeriod = (int)Math.Round(this.Map[this.Map.Length - (beginxLowPeriod > this.Map.Length ? this.Map.Length - 1 : beginxLowPeriod)] + this.ChartBox.Deltax);
			if (lowPeriod > 0.0 && mapBeginLowPeriod > 0)
			{
				int yLow = this.ChartBox.GetY(lowPeriod);
				g.DrawLine(lowLinePen, StartPoint == CLANStartPoint.CLAFull ? 0 : mapBeginLowPeriod, yLow, this.ChartBox.Width, yLow);
			}
		}

		/// <summary>
		/// Draws a label on the price scale for each positive level. Each label has a short tick, a
		/// filled box of height Dh - 3 centred on the level's Y, and the price text.
		/// </summary>
		protected internal override void OnPaintVerticalScale(Graphics g)
		{
			if (g == null) return;

			int itemWidth = this.ChartBox.VerticalScaleSize.Width;
			int height = this.ChartBox.Dh - 3;
			const string descrH = "L";
			// Suffixes appended to the price text: "P" marks previous-day levels and "D" marks
			// period levels.
			const string descrHP = "P";
			const string descrD = "D";
			const string descrL = "L";
			const string descrLP = "P";
			const string descrLD = "D";

			if (this.high > 0.0)
			{
				int y = this.ChartBox.GetY(this.high);
				g.DrawLine(highPen, 0, y, 2, y);
				// The box starts one pixel right of the tick origin and spans the full scale
				// width. Text starts at x 3 in the shared static font and uses the chart's decimal
				// digits.
				g.FillRectangle(highBrush, 1, y - (height/2), itemWidth, height);
				g.DrawString(high.ToNumericString(this.ChartBox.DecimalDigits, 6) + descrH, fontHL, forebrush,
				             new RectangleF(3, y - height/2, itemWidth, height), sformat);
			}


			if (this.low > 0.0)
			{
				int y1 = this.ChartBox.GetY(this.low);
				g.DrawLine(lowPen, 0, y1, 2, y1);
				g.FillRectangle(lowBrush, 1, y1 - (height/2), itemWidth, height);
				g.DrawString(low.ToNumericString(this.ChartBox.DecimalDigits, 6) + descrL, fontHL, forebrush,
				             new RectangleF(3, y1 - height/2, itemWidth, height), sformat);

			}

			if (this.highPrev > 0.0)
			{
				int y = this.ChartBox.GetY(this.highPrev);
				g.DrawLine(highPen, 0, y, 2, y);
				g.FillRectangle(highBrush, 1, y - (height/2), itemWidth, height);
				g.DrawString(highPrev.ToNumericString(this.ChartBox.DecimalDigits, 6) + descrHP, fontHL, forebrush,
				             new RectangleF(3, y - height/2, itemWidth, height), sformat);
			}


			if (this.lowPrev > 0.0)
			{
				int y1 = this.ChartBox.GetY(this.lowPrev);
				g.DrawLine(lowPen, 0, y1, 2, y1);
				g.FillRectangle(lowBrush, 1, y1 - (height/2), itemWidth, height);
				g.DrawString(lowPrev.ToNumericString(this.ChartBox.DecimalDigits, 6) + descrLP, fontHL, forebrush,
				             new RectangleF(3, y1 - height/2, itemWidth, height), sformat);

			}

			if (this.highPeriod > 0.0)
			{
				int y = this.ChartBox.GetY(this.highPeriod);
				g.DrawLine(highPen, 0, y, 2, y);
				g.FillRectangle(highBrush, 1, y - (height/2), itemWidth, height);
				g.DrawString(highPeriod.ToNumericString(this.ChartBox.DecimalDigits, 6) + descrD, fontHL, forebrush,
				             new RectangleF(3, y - height/2, itemWidth, height), sformat);
			}


			if (this.lowPeriod > 0.0)
			{
				int y1 = this.ChartBox.GetY(this.lowPeriod);
				g.DrawLine(lowPen, 0, y1, 2, y1);
				g.FillRectangle(lowBrush, 1, y1 - (height/2), itemWidth, height);
				g.DrawString(lowPeriod.ToNumericString(this.ChartBox.DecimalDigits, 6) + descrLD, fontHL, forebrush,
				             new RectangleF(3, y1 - height/2, itemWidth, height), sformat);

			}




		}

		protected override void OnSaveTemplate(XmlNodeManager nodeManager)
		{
			base.OnSaveTemplate(nodeManager);

			// Attribute names must match those read in OnLoadTemplate; StartPoint is stored as the
			// enum member name, which OnLoadTemplate parses back.
			nodeManager.SetAttribute("highColor", highColor);
			nodeManager.SetAttribute("lowColor", lowColor);
			nodeManager.SetAttribute("ForeColor", forecolor);
			nodeManager.SetAttribute("BarsDate", barsDate);
			nodeManager.SetAttribute("isBarDate", isbarsDate);
			nodeManager.SetAttribute("StartPoint", StartPoint.ToString());
			nodeManager.SetAttribute("deltaLevel", deltaLevel);
		}

		protected override void OnLoadTemplate(XmlNodeManager nodeManager)
		{
			base.OnLoadTemplate(nodeManager);
			// Colours go through the properties so brushes and pens are rebuilt; a missing colour
			// falls back to a theme colour rather than the constructor defaults.
			HighColor = nodeManager.GetAttributeColor("highColor", ColorThemeManager.AskColor);
			LowColor = nodeManager.GetAttributeColor("lowColor", ColorThemeManager.BidColor);
			ForeColor = nodeManager.GetAttributeColor("ForeColor", Color.Black);
			// barsDate, isbarsDate and deltalevel are written straight to fields, so they trigger
			// no recalculation and deltalevel is not clamped. The StartPoint setter between them
			// recalculates only when the loaded value differs.
			barsDate = nodeManager.GetAttributeDateTime("BarsDate", DefaultDate);
			isbarsDate = nodeManager.GetAttributeBoolean("isBarDate", false);
			// A missing attribute means CLADay; a stored name that is not an enum member makes
			// Enum.Parse throw.
			StartPoint = (CLANStartPoint)Enum.Parse(typeof(CLANStartPoint), nodeManager.GetAttributeString("StartPoint", "CLADay"));
			deltalevel = nodeManager.GetAttributeInt32("deltaLevel", 0);
		}

		public void BarsLoaded(Security security)
		{
		}


		#endregion
		
	}
}
