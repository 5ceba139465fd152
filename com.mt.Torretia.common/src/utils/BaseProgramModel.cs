namespace com.mt.Torretia.common.utils
{
    /// <summary>
    /// Base of the program beans stored as HDF5 compounds and sent as JSON. It holds no fields, so
    /// the compound members are the subclass fields only.
    /// </summary>
    public class BaseProgramModel : java.lang.Object
    {
        /// <summary>
        /// Strings are handed out null-safe: a null field reads as "".
        /// </summary>
        protected virtual string getStringValue(string value)
        {
            return null == value ? "" : value;
        }
    }
}
