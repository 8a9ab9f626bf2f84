/*
 * Keeps one row per model name recording whether the model comes from ProductConnect, from ATR, or
 * from both, mapped to the "ModelSources" SQL table. Each row exchanges its values with the base
 * table through parallel ParamNames and Parameters arrays. The Set methods add a row or raise one
 * flag on an existing row. The RemoveAll methods clear one flag on all rows and drop rows left
 * with neither flag.
 */
using System;
using System.Collections.Generic;
using telvedor.sql;
using System.Linq;


namespace telvedor
{
    /// <summary>
    /// A class to represent a row within the ModelSources table
    /// </summary>
    public class ClsModelSource : aClsSqlRow
    {
        public string ModelName;
        public bool ProductConnect;
        public bool ATR;
        /// <summary>
        /// The order here must match the order of Parameters.
        /// </summary>
        internal override string[] ParamNames
        {
            get
            {
                return new string[] { "ModelName", "ProductConnect", "ATR" };
            }
        }
        internal override string[] Parameters
        {
            get
            {
                return new string[] { ModelName, ProductConnect.ToString(), ATR.ToString() };
            }
            // An unparsable flag becomes false, e.g. "yes" gives false.
            set
            {
                ModelName = value[0];
                Boolean.TryParse(value[1], out ProductConnect);
                Boolean.TryParse(value[2], out ATR);
            }
        }
    }
    /// <summary>
    /// A class to represent the modelsources table
    /// </summary>
    public class ClsModelSources : SqlTable<ClsModelSource>
    {
        /// <summary>
        /// Returns null when the name is absent, which the Set methods use to decide whether to add
        /// a row.
        /// </summary>
        public ClsModelSource this[string modelName]
        {
            get
            {
                return FindItemAt(0, modelName);
            }
        }

        public IEnumerable<String> SortedModelNames
        {
            get
            {
                return this.OrderBy(0).Select(item => item.ModelName);
            }
        }

        public ClsModelSources(ClsSQL _Sql, SqlTableAction _Action, ClsDs5 _Ds5)
            : base("ModelSources", _Sql, _Action, _Ds5)
        {
        }

        public void SetATRModel(string _Model)
        {
            ClsModelSource src = this[_Model];
            if (src == null)
                this.Add(new ClsModelSource() { ModelName = _Model, ATR = true, ProductConnect = false });
            else
                src.ATR = true;
        }
        public void SetPCModel(string _Model)
        {
            ClsModelSource src = this[_Model];
            if (src == null)
                this.Add(new ClsModelSource() { ModelName = _Model, ATR = false, ProductConnect = true });
            else
                src.ProductConnect = true;
        }
        /// <summary>
        /// Walks backwards so RemoveAt does not shift rows not yet visited. Example: A (ATR only)
        /// is removed, while B (ATR and ProductConnect) stays with ATR false.
        /// </summary>
        public void RemoveAllAtrModels()
        {
            for (int d = this.Count - 1; 0 <= d; d--)
            {
                this[d].ATR = false;
                if (!this[d].ProductConnect)
                    this.RemoveAt(d);
            }
        }
        public void RemoveAllPcModels()
        {
            for (int d = this.Count - 1; 0 <= d; d--)
            {
                this[d].ProductConnect = false;
                if (!this[d].ATR)
                    this.RemoveAt(d);
            }
        }




    }

}
