using System.Collections.Generic;
using System.Linq;

namespace Mk5LibCom

{
    /// <summary>
    /// This Class helps to calculate the approximate leak test time of the tools.
    /// It functions as a queue of double which stores the remaining leak test time values of the tool. 
    /// It stores 10 values. 
    /// The first value added after a reset fills the whole queue; every later value replaces the oldest one.
    /// This queue is used to actively update and calculate the leak test time.
    /// </summary>
    internal class TimeQueue : Queue<double>
    {
        /// <summary>
        /// Queue length after every Clear, Fill and Add; GetAverage always divides by this many
        /// values.
        /// </summary>
        public const int cSize = 10;
        public int TimesEnqueued { get; private set; }

        // Constructor of the class.
        public TimeQueue()
        {
            Clear();
        }

        /// <summary>
        /// Replaces all cSize entries with one value, so the first reading after a reset counts as
        /// cSize readings and the average equals it at once.
        /// </summary>
        private void Fill(double TimeLeft)
        {
            for (int i = 0; i < cSize; i++)
            {
                Dequeue();
                Enqueue(TimeLeft);
                TimesEnqueued++;
            }
        }
        public void Clear()
        {
            // you insert a number if the queue is full -> the first(older) value gets replaced by the new inserted value (first in first out).

            // removes the values from the queue. 
            while (Count > 0) { Dequeue(); }

            // sets all the values in the queue to -1. 
            for (int i = 0; i < cSize; i++) { Enqueue(-1); } // Fills the Queue with the default value -1.
            ResetTimesEnqueued();
        }

        public void Add(double TimeLeft)
        {
            // -1 at the head only occurs after Clear, so this detects the first value since a
            // reset; a real reading of exactly -1 would also refill the queue.
            if (Peek() == -1)// if the first value is -1
            {
                Fill(TimeLeft);
            }
            else
            {
                // Dequeue before Enqueue keeps the count at cSize, so the average covers only the
                // last ten readings.
                Dequeue(); // removes the oldest value.
                Enqueue(TimeLeft); // enqueue a new defined value.
                TimesEnqueued++;
            }
        }

        /// <summary>
        /// This method returns the average value of the queue.
        /// </summary>
        /// <returns>average value from Timequeue in seconds.</returns>
        public System.TimeSpan GetAverage()
        {
            // The average is truncated to whole seconds; 12.9 gives a TimeSpan of 12 seconds.
            // While the queue still holds -1 values the result is -1 second.
            return new System.TimeSpan(0, 0, (int)this.Average());
        }

        public void ResetTimesEnqueued()
        {
            TimesEnqueued = 0;
        }
    }
}
