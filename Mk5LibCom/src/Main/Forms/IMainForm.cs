namespace Main.Forms
{
    /// <summary>
    /// The main form of the Main program (FrmApp).
    /// </summary>
    public interface IMainForm
    {
    }
}
