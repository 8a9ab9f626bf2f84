/*
 * Groups a dictionary's fields into subindexes, starting a new subindex each time the running bit
 * count reaches a multiple of 32. Within a subindex the fields are inserted at the front, so they
 * end up in reverse order. Each FieldCA128 is followed by three null entries.
 */
using System.Collections.Generic;

namespace telvedor
{
    public class ClsSubIndex
    {
        public List<aClsField> Fields = new List<aClsField>();
    }

    class ClsSubIndexes : List<ClsSubIndex>
    {
        internal ClsSubIndexes(Dictionary<string, aClsField> _Fields)
        {
            int bits = 0;
            ClsSubIndex subindex = null;
            foreach (aClsField field in _Fields.Values)
            {
                // Widths 16, 16, 16 give the sum 32 before the third field, so that field opens a
                // second subindex.
                if ((bits % 32) == 0)
                {
                    subindex = new ClsSubIndex();
                    this.Add(subindex);
                }

                subindex.Fields.Insert(0, field);
                bits += field.Width;
                if (field is FieldCA128)
                {
                    this.Add(null);
                    this.Add(null);
                    this.Add(null);
                }
            }
        }
    }
}
