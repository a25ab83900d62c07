namespace ValleRia.AppStores
{
    /// <summary>
    /// Turns a store's raw receipt into the form the app hands on (e.g. one field of it).
    /// </summary>
    public interface IReceiptManipulator
    {
        string ManipulateReceipt(string _receipt);
    }
}
