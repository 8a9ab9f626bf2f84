namespace telvedor.Ixnera
{
    /// <summary>
    /// Operator codes of a relation: 1 to 4 apply +, -, *, / with a constant or second operand;
    /// 0 (no member) applies none.
    /// </summary>
    public enum eOperType { ot_Add = 1, ot_Sub = 2, ot_Multiply = 3, ot_Divide = 4 }
}
