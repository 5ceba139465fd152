/*
 * Defines the data contracts that carry file plugin data to and from JSON: file and directory
 * entries, the options a file command receives, file and modification metadata, and a named file
 * system with an optional root entry. FileOptions applies the same defaults when it is constructed
 * in code and just before it is deserialized, so fields missing from incoming JSON stay at UTF-8
 * encoding, an empty path and file system type -1. Its FilePath and Uri setters cut off any query
 * or fragment suffix, so later code receives a bare path.
 */
using System;
using System.IO;
using System.Runtime.Serialization;

namespace Obmevan.CordovaLib.Plugin.FileInfrastructure
{
    [DataContract]
    public class FileEntry
    {
        #region Entry

        [DataMember(Name = "isFile")]
        public bool IsFile { get; set; }

        [DataMember(Name = "isDirectory")]
        public bool IsDirectory { get; set; }

        [DataMember(Name = "name")]
        public string Name { get; set; }

        [DataMember(Name = "fullPath")]
        public string FullPath { get; set; }

        /// <summary>
        /// This property has no DataMember, so it never appears in the JSON form and can only be
        /// set on the .NET side.
        /// </summary>
        public bool IsResource { get; set; }
        #endregion
    }

    [DataContract]
    public class CreatingOptions
    {
        [DataMember(Name = "create")]
        public bool Create { get; set; }
        [DataMember(Name = "exclusive")]
        public bool Exclusive { get; set; }
    }

    [DataContract]
    public class FileOptions
    {
        #region stream fields

        string _fileName;
        string _uri;

        #endregion
        /// <summary>
        /// The data contract serializer does not call constructors, so this hook runs before
        /// members are read, and any member absent from the JSON keeps the value set here.
        /// </summary>
        [OnDeserializing]
        public void SetDefaultValues(StreamingContext context)
        {
            Encoding = "UTF-8";
            FilePath = "";
            FileSystemType = -1 ;
        }

        /// <summary>
        /// Applies the same defaults, so objects built in code match deserialized ones.
        /// </summary>
        public FileOptions()
        {
            SetDefaultValues(new StreamingContext());
        }

        [DataMember(Name = "fileName")]
        public string FilePath //aka fileName
        {
            get { return _fileName; }
            set
            {
                // Keeps only the text before the first '#' or '?'. For example,
                // "docs/a.txt?v=2#top" is stored as "docs/a.txt". A null value throws here because
                // IndexOfAny is called on it.
                int index = value.IndexOfAny(new char[] { '#', '?' });
                _fileName = (index > -1) ? value.Substring(0, index) : value;
            }
        }
        
        [DataMember(Name = "fullPath")]
        public string FullPath { get; set; }

        [DataMember(Name = "dirName")]
        public string DirectoryName { get; set; }

        [DataMember(Name = "path")]
        public string Path { get; set; }

        [DataMember(Name = "encoding")]
        public string Encoding { get; set; }

        [DataMember(Name = "uri")]
        public string Uri
        {
            get { return _uri; }
            set
            {
                int index = value.IndexOfAny(new char[] { '#', '?' });
                _uri = (index > -1) ? value.Substring(0, index) : value;
            }
        }

        [DataMember(Name = "size")]
        public long Size { get; set; }

        [DataMember(Name = "data")]
        public string Data { get; set; }

        [DataMember(Name = "position")]
        public int Position { get; set; }

        /// <summary>
        /// This is read from the JSON key "type" and stays -1 when that key is missing.
        /// </summary>
        [DataMember(Name = "type")]
        public int FileSystemType { get; set; }

        [DataMember(Name = "newName")]
        public string NewName { get; set; }

        [DataMember(Name = "parent")]
        public string Parent { get; set; }

        [DataMember(Name = "options")]
        public CreatingOptions CreatingOpt { get; set; }
    }

    [DataContract]
    public class FileMetadata
    {

        [DataMember(Name = "fileName")]
        public string FileName { get; set; }

        [DataMember(Name = "fullPath")]
        public string FullPath { get; set; }

        [DataMember(Name = "type")]
        public string Type { get; set; }

        [DataMember(Name = "lastModifiedDate")]
        public string LastModifiedDate { get; set; }

        [DataMember(Name = "size")]
        public long Size { get; set; }
    }

    [DataContract]
    public class ModificationMetadata
    {

        /// <summary>
        /// No Name is given, so the JSON key is the property name itself, "modificationTime".
        /// </summary>
        [DataMember]
        public string modificationTime { get; set; }
    }

    [DataContract]
    public class FileSystemInfo
    {
        /// <summary>
        /// IsRequired makes deserialization fail when the JSON has no "name" key.
        /// </summary>
        [DataMember(Name = "name", IsRequired=true)]
        public string Name { get; set; }

        /// <summary>
        /// With EmitDefaultValue false, a null Root is left out of the serialized JSON.
        /// </summary>
        [DataMember(Name = "root", EmitDefaultValue = false)]
        public FileEntry Root { get; set; }

        public FileSystemInfo(string name, FileEntry rootEntry = null)
        {
            Name = name;
            Root = rootEntry;
        }
    }
}
