/*
 * Exposes the hardware layout as an SDO object. Init adds one unsigned 8-bit field for the master
 * module, then one per expansion, in list order. GetSubIndexes then packs the fields into 32-bit
 * subindexes and pads the last one. Init returns early once the object is inited, so fields are
 * added only once.
 */
using System.Collections.Generic;
using System.Linq;
using FlexCell;

namespace telvedor
{
    public class ClsSdoHardwareModuleTypes : ClsSdo
    {
        public ClsSdoHardwareModuleTypes(Ixnera.ClsSdoDef sdoDef, int offset, aClsMk5Source mk5Src, IFunctionOrBaseFunction parentFunction) : base(mk5Src, sdoDef, offset, parentFunction)
        {

        }

        public override void Init()
        {
            if (IsInited)
                return;
            base.Init();
            Ixnera.ClsApp app = Mk5Src.App;
            // The enum value is cast to int, so the field holds the module's numeric code, not its
            // name.
            AddField("Main Module Type", new FieldU8 { Value = (int)app.Hardware.MasterModule });

            // Expansion labels are numbered from 1, so list entry 0 becomes "Expansion 1 Module
            // Type".
            for (int i = 0; i < app.Hardware.Expansions.Count; i++)
            {
                AddField($"Expansion {i + 1} Module Type", new FieldU8 { Value = (int)app.Hardware.Expansions[i] });
            }
        }

        public override List<ClsSubIndex> GetSubIndexes(IEnumerable<aClsField> fields)
        {
            var subIndexes = new List<ClsSubIndex>();

            // With no fields the result is an empty list; this also keeps the padding step below
            // from reading index -1.
            if (!fields.Any())
                return subIndexes;

            int totalWidth = 0;
            ClsSubIndex currentSubIndex = null;

            foreach (var field in fields)
            {
                // A new subindex starts only when the running width is an exact multiple of 32,
                // including 0 for the first field. With 8-wide fields, six fields give widths 0,
                // 8, 16, 24 | 32, 40, so they split into two subindexes.
                if (totalWidth % 32 == 0)
                {
                    currentSubIndex = new ClsSubIndex();
                    subIndexes.Add(currentSubIndex);
                }

                currentSubIndex.Fields.Add(field);
                totalWidth += field.Width;
            }

            // Pad the last subindex if necessary
            var lastSubIndex = subIndexes[subIndexes.Count - 1];
            // Padding counts fields, not bits: a last subindex with 2 fields gets 2 empty 8-bit
            // fields to reach 4.
            if (lastSubIndex.Fields.Count < 4)
            {
                for (int i = lastSubIndex.Fields.Count; i < 4; i++)
                {
                    lastSubIndex.Fields.Add(new FieldEmpty(8));
                }
            }

            return subIndexes;
        }
    }
}
