/*
 * Converts signatures between the pad's stroke lists and JSON holding a list of straight segments
 * in a fixed 300 by 100 space. GetJson fits every point into that space and truncates the
 * coordinates to integers. Populate scales the segments back to fit the control, so its result
 * depends on Width and Height at the time of the call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Obbezo.Xam.SM.Models.Objects.Infrastructure;
using Obbezo.Xam.SM.Models.Tools;
using Xamarin.Forms;

namespace Obbezo.Xam.SM.Controls
{
	public class SignatureControl:SignaturePad.Forms.SignaturePadView
    {
		public SignatureControl() : base()
		{
		}

        public void Populate(string sigJson) {
            if (!string.IsNullOrEmpty(sigJson))
            {
                double ctlWidth = Width, ctlHeight = Height;
                // On Android the size is multiplied by App.DisplayScaleFactor before fitting.
                if (Device.RuntimePlatform == Device.Android)
                {
                    ctlWidth = App.DisplayScaleFactor * Width;
                    ctlHeight = App.DisplayScaleFactor * Height;
                }
                var lines = JsonConvert.DeserializeObject<List<SignatureLine>>(sigJson);
                // One shared scale keeps the aspect ratio, and the axis with room to spare is
                // centered; for example, on a 600 by 100 control xScale is 2, yScale is 1 and the
                // scale is 1, so xOffset is 150 and an lx of 10 lands at 160.
                double xScale = ctlWidth / 300, yScale = ctlHeight / 100;
                double overallScale = new[] { xScale, yScale }.Min();
                double xOffset = 0.0, yOffset = 0.0;
                if (xScale > overallScale)
                {
                    xOffset = (ctlWidth - 300.0 * overallScale) / 2.0;
                }
                if (yScale > overallScale)
                {
                    yOffset = (ctlHeight - 100.0 * overallScale) / 2.0;
                }
                // Each stored segment becomes its own two-point stroke, so the original strokes
                // are not rejoined.
                Strokes = lines.Select(c => new List<Point>{
                    new Point(xOffset + c.lx * overallScale,yOffset + c.ly* overallScale),
                    new Point(xOffset + c.mx * overallScale,yOffset + c.my* overallScale)
                }).ToList();
            }
			else
			{
                // Null or empty JSON clears the pad.
                Strokes = new List<List<Point>>();
			}
        }

        public static string GetJson(IEnumerable<IEnumerable<Point>> strokes) {
            if (strokes != null && strokes.Count() > 0)
            {
                // Points are fitted into a 290 by 90 box inset by the margin, with the
                // bounding-box corner (origX, origY) mapped to the margin.
                double margin = 5.0;
                double xScale = 300.0 - 2 * margin, yScale = 100.0 - 2 * margin;
                var xPoints = strokes.SelectMany(c => c).Select(c => c.X);
                var yPoints = strokes.SelectMany(c => c).Select(c => c.Y);
                double origX = xPoints.Min(), origY = yPoints.Min();
                double origXScale = xPoints.Max() - origX, origYScale = yPoints.Max() - origY;

                double xScaleNeeded = xScale / origXScale, yScaleNeeded = yScale / origYScale;
                double overallScale = new[] { xScaleNeeded, yScaleNeeded }.Min();
                double xOffset = margin, yOffset = margin;
                // For example, if x spans 0 to 200 and y spans 0 to 50, the needed scales are 1.45
                // and 1.8, so 1.45 is used and yOffset is 5 + (90 - 72.5) / 2 = 13.75, centering
                // the points vertically.
                if (xScaleNeeded > overallScale)
                {
                    xOffset = xOffset + ((xScale / overallScale - origXScale) / 2.0) * overallScale;
                }
                if (yScaleNeeded > overallScale)
                {
                    yOffset = yOffset + ((yScale / overallScale - origYScale) / 2.0) * overallScale;
                }

                List<SignatureLine> lines = new List<SignatureLine>();
                foreach (var stroke in strokes)
                {
                    var simpleStroke = stroke.ToArray().SimplifyArray(2.0, false);
                    // Zipping the points with themselves shifted by one pairs consecutive points
                    // into segments, so a stroke reduced to one point adds none.
                    IEnumerable<SignatureLine> strokeLines = simpleStroke
                        .Zip(simpleStroke.Skip(1),
                             (first, second) => 
                             new SignatureLine
                             {
                                 lx = GetFinalValue(first.X, origX, overallScale, xOffset),
                                 ly = GetFinalValue(first.Y, origY, overallScale, yOffset),
                                 mx = GetFinalValue(second.X, origX, overallScale, xOffset),
                                 my = GetFinalValue(second.Y, origY, overallScale, yOffset)
                             }
                        );
                    lines.AddRange(strokeLines);
                }
                return JsonConvert.SerializeObject(lines);
            }
			else
			{
                // Populate turns this empty string back into no strokes.
                return "";
			}
        }

        public string GetJson() {
            return GetJson(Strokes);
        }

        static int GetFinalValue(double origPoint, double cutOff, double scale, double afterOffset)
        {
            // The cast truncates toward zero; for example, x 200, origX 0, scale 1.45 and offset 5
            // give 295.
            return (int)(((origPoint - cutOff) * scale) + afterOffset);
        }
    }
}
