/*
 * Carries a numeric file error code as a data contract for serialization.
 */
namespace Obmevan.CordovaLib.Plugin.FileInfrastructure
{
    #region Using Directives

    using System.Runtime.Serialization;

    #endregion
    [DataContract]
    public class FileErrorCode
    {
        /// <summary>
        /// Deserialization fails when the input has no "code" member.
        /// </summary>
        [DataMember(IsRequired = true, Name = "code")]
        public int Code { get; set; }

        public FileErrorCode(int code)
        {
            Code = code;
        }
    }
}
