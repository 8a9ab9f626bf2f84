/*
 * Wraps one sub-entry of a device's object dictionary, picked once at construction by index and
 * subindex, and exposes its name, value, text form and a single callback. Writes to Value take
 * effect only when the new value has the same runtime type as the current one.
 */
using System;
using System.Linq;

namespace obritia.be.Mk5LibCom.CanOpen
{
    public class MappedObject
    {
        private CanOpenDev.ODSubEntry entry;

        public MappedObject(ushort index, byte subindex, CanOpenDev device)
        {
            this.entry = device.ObjectDictionary[index].SubEntry[subindex];
        }

        public string Name
        {
            get
            {
                return this.entry.Name;
            }
        }

        public object Value
        {
            get
            {
                return this.entry.Value;
            }

            set
            {
                try
                {
                    // A null new or current value throws here and the catch swallows it, so the
                    // write is silently dropped.
                    if (this.entry.Value.GetType() == value.GetType())
                    {
                        this.entry.Value = value;
                    }
                }

                catch (Exception)
                {
                }
            }
        }

        public string StringValue
        {
            get
            {
                return this.entry.Value.ToString();
            }
        }

        public Func<CanOpenDev, ushort, byte, uint> Callback
        {
            get
            {
                return this.entry.Callbacks.FirstOrDefault();
            }

            set
            {
                // Clearing first leaves only the value just added, so the getter's FirstOrDefault
                // returns it.
                this.entry.Callbacks.Clear();
                this.entry.Callbacks.Add(value);
            }
        }
    }
}
