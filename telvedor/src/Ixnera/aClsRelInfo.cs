/*
 * Base for relations between SDO parameters: it holds the parameter addresses a relation uses,
 * plus value conditions, and lets callers test those addresses and shift them when parameters
 * move.
 */
using telvedor.Common;
using System.Collections.Generic;

namespace telvedor.Ixnera
{
  public abstract class aClsRelInfo
  {
    /// <summary>
    /// Not created here; the methods below read it without a null check, so a derived type must set
    /// it.
    /// </summary>
    protected int[] rIndexes;					//List with reference to all parameters used

    public string Relation;
    public List<ClsConditionsInfo> Conditions;          //List of Conditions [depending on the mimic object this list could be empty] 

    protected ClsDc5 Dc5;

    public abstract string GetRelType();
    public abstract override string ToString();

    protected aClsRelInfo(ClsDc5 _Dc5)
    {
      Conditions = new List<ClsConditionsInfo>();

      Dc5 = _Dc5;
    }

    public virtual int[] ListAllParams()
    {
      return rIndexes;
    }

    public virtual void SetAllParams(List<int> parameters)
    {
      // Copies by position into the existing array without resizing it, so more parameters than
      // slots throws.
      for (int i = 0; i < parameters.Count; i++)
        rIndexes[i] = parameters[i];
    }

    public virtual bool SdoPointerExist(int Adress)
    {
      for (int i = 0; i < rIndexes.Length; i++)
      {
        if (rIndexes[i] == Adress)
          return true;
      }

      for (int i = 0; i < Conditions.Count; i++)
      {
        if (Conditions[i].SdoAddr == Adress)
          return true;
      }

      return false;
    }

    /// <summary>
    /// Shifts only addresses strictly above Adress: with Adress 4 and Offset 2, 4 stays and 6
    /// becomes 8.
    /// </summary>
    public void MoveSdoPointers(int Adress, int Offset)
    {
      for (int i = 0; i < rIndexes.Length; i++)
        if (rIndexes[i] > Adress)
          rIndexes[i] += Offset;

      for (int i = 0; i < Conditions.Count; i++)
        if (Conditions[i].SdoAddr > Adress)
          Conditions[i].SdoAddr += Offset;
    }

    /// <summary>
    /// Shifts only the addresses equal to Adress, both parameter references and condition
    /// addresses.
    /// </summary>
    public void MoveSpecificSdoPointer(int Adress, int Offset)
    {
      for (int i = 0; i < rIndexes.Length; i++)
        if (rIndexes[i] == Adress)
          rIndexes[i] += Offset;

      for (int i = 0; i < Conditions.Count; i++)
        if (Conditions[i].SdoAddr == Adress)
          Conditions[i].SdoAddr += Offset;
    }
  }
}
