namespace Main
{
    /// <summary>
    /// An entry of a feature or parameter combo box: Key is the value stored and downloaded, Value
    /// the text shown.
    /// </summary>
    public class MyComboItem
    {
        public string Key { get; }
        public string Value { get; }

        public MyComboItem(string key, string value)
        {
            Key = key;
            Value = value;
        }

        public override string ToString() => Value;
    }
}
