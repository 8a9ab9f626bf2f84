/*
 * Builds the manual digital output tests from an SDO: at most two YD starter entries followed by
 * at most fifteen digital output entries. Each entry is emitted only when its status or link field
 * is non-zero. Results are yielded lazily, so the SDO and texts are read while the caller
 * enumerates.
 */
using System;
using System.Collections.Generic;
using telvedor.sql;

namespace telvedor.PF.Handlers.Sdo.ManualProductionOutpuTest
{
    public class SDO2435Data
    {
        /// <summary>
        /// Per-step test durations: a YD step adds ydTime, and each output pulse adds pulseTime.
        /// </summary>
        private const int ydTime = 4000; 
        private const int pulseTime = 2000;

        public IEnumerable<DigitalOutputTest> GetData(ClsSdo sdo, ClsTexts<ClsText> texts)
        {
            for (int i = 1; i <= 2; i++)
            {
                var statusField = (int)sdo[$"Status YD Starter {i}"].Int64Value;
                if (statusField != 0)
                {
                    var holdYDOutput = Convert.ToBoolean(sdo[$"Status hold YD Starter {i}"].Int64Value);
                    // A set hold flag gives display mask 2 and the shorter pulseTime (2000) as
                    // test time; otherwise the mask is 0 and the time is ydTime (4000).
                    var displayMask = holdYDOutput ? 2 : 0;
                    // YD starters take ids 1 and 2, and their last argument becomes 100 or 101.
                    yield return new DigitalOutputTest(i,
                                                       $"YD starter {i}",
                                                       displayMask,
                                                       99 + i)
                    {
                        TestTime = holdYDOutput ? pulseTime : ydTime
                    };
                }
            }

            for (int i = 1; i <= 15; i++)
            {
                var digitalValue = (int)(sdo[$"DO link {i}"].Int64Value);
                if (digitalValue != 0)
                {
                    string text = $"Digital Output {i}";
                    if (texts != null)
                    {
                        // Falls back to "Digital Output i" when no texts are given or the link
                        // value has no English text.
                        if (texts["EN", "DIGOUT", digitalValue]?.Text != null)
                        {
                            text = texts["EN", "DIGOUT", digitalValue].Text;
                        }
                    }
                    var ydRequired = Convert.ToBoolean(sdo[$"YD required {i}"].Int64Value);
                    var secYDRequired = Convert.ToBoolean(sdo[$"2nd YD required {i}"].Int64Value);
                    var pulseRepeat = Convert.ToInt32(sdo[$"Pulse repeat {i}"].Int64Value);
                    // Example: pulse repeat 3 with either YD flag set gives 2000 × 3 + 4000 =
                    // 10000; with no YD flag it stays 6000.
                    int totalTestTime = pulseTime * pulseRepeat;
                    totalTestTime += (ydRequired || secYDRequired) ? ydTime : 0;

                    // Ids are shifted by 2 so outputs follow the two YD starter slots; for
                    // example, output 1 gets id 3.
                    yield return new DigitalOutputTest(i + 2, 
                                                       text, 
                                                       0, 
                                                       i)
                    {
                        TestTime = totalTestTime
                    };
                }
            }
        }
    }
}
