// Stand-in for the IEC 61850 client library (namespaces IEC61850.Client and IEC61850.Common),
// with only the members that the engine calls. It is not an MMS stack: a relay is a folder on
// this machine. The root is named by the environment setting IEC61850_DEVICE_ROOT (default: the
// folder "mms" under the working folder). For a device at address A:
//   ROOT/A/      the device's file store (GetFileDirectory, GetFile)
//   ROOT/A.txt   its data model, one data attribute a line:
//                LD/LN.DO.DA[.DA...],FC,TYPE,VALUE   e.g. IED1LD0/LLN0.Mod.stVal,ST,INTEGER,1
// Connect fails with IedConnectionException where there is no such folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using IEC61850.Common;

namespace IEC61850.Common
{
    public enum FunctionalConstraint { ST, MX, SP, SV, CF, DC, SG, SE, SR, OR, BL, EX, CO, US, MS, RP, BR, LG, GO, ALL, NONE }

    public enum ACSIClass { ACSI_CLASS_DATA_OBJECT, ACSI_CLASS_DATA_SET, ACSI_CLASS_BRCB, ACSI_CLASS_URCB, ACSI_CLASS_LCB, ACSI_CLASS_LOG, ACSI_CLASS_SGCB, ACSI_CLASS_GoCB, ACSI_CLASS_GsCB, ACSI_CLASS_MSVCB, ACSI_CLASS_USVCB }

    public enum MmsType { MMS_ARRAY, MMS_STRUCTURE, MMS_BOOLEAN, MMS_BIT_STRING, MMS_INTEGER, MMS_UNSIGNED, MMS_FLOAT, MMS_OCTET_STRING, MMS_VISIBLE_STRING, MMS_GENERALIZED_TIME, MMS_BINARY_TIME, MMS_BCD, MMS_OBJ_ID, MMS_STRING, MMS_UTC_TIME, MMS_DATA_ACCESS_ERROR }

    public static class ObjectReference
    {
        // A data directory entry carries its constraint in brackets: "stVal[ST]".
        public static FunctionalConstraint getFC(string entry)
        {
            int open = entry.LastIndexOf('[');
            FunctionalConstraint fc;
            if (open < 0 || !Enum.TryParse(entry.Substring(open + 1).TrimEnd(']'), out fc))
                return FunctionalConstraint.NONE;
            return fc;
        }

        public static string getElementName(string entry)
        {
            int open = entry.IndexOf('[');
            return open < 0 ? entry : entry.Substring(0, open);
        }
    }

    public class MmsValue
    {
        private readonly MmsType type;
        private readonly string text;

        internal MmsValue(MmsType type, string text)
        {
            this.type = type;
            this.text = text;
        }

        public new MmsType GetType()
        {
            return type;
        }

        /// <summary>
        /// This reads the text whatever the value's type, taking "true" or "1" as true, unlike the
        /// library, which throws for a value that is not boolean.
        /// </summary>
        public bool GetBoolean()
        {
            return text.Trim().ToLower() == "true" || text.Trim() == "1";
        }

        public override string ToString()
        {
            return text;
        }
    }

    public class MmsVariableSpecification
    {
        private readonly string name;
        private readonly MmsType type;
        private readonly List<MmsVariableSpecification> elements;

        internal MmsVariableSpecification(string name, MmsType type, List<MmsVariableSpecification> elements)
        {
            this.name = name;
            this.type = type;
            this.elements = elements;
        }

        public new MmsType GetType()
        {
            return type;
        }

        public string GetName()
        {
            return name;
        }

        public int Size()
        {
            return elements.Count;
        }

        public MmsVariableSpecification GetElement(int index)
        {
            return elements[index];
        }
    }
}

namespace IEC61850.Client
{
    public enum IedClientError { IED_ERROR_OK = 0, IED_ERROR_NOT_CONNECTED = 1, IED_ERROR_CONNECTION_REJECTED = 3, IED_ERROR_OBJECT_DOES_NOT_EXIST = 22 }

    public delegate bool GetFileHandler(object parameter, byte[] data);

    public class IedConnectionException : Exception
    {
        private readonly IedClientError error;

        public IedConnectionException(string message, IedClientError error) : base(message)
        {
            this.error = error;
        }

        public IedClientError GetIedClientError()
        {
            return error;
        }
    }

    public class FileDirectoryEntry
    {
        private readonly FileInfo file;
        private readonly string name;

        internal FileDirectoryEntry(FileInfo file, string name)
        {
            this.file = file;
            this.name = name;
        }

        public string GetFileName()
        {
            return name;
        }

        // Milliseconds since 1970.
        public ulong GetLastModified()
        {
            return (ulong)(file.LastWriteTimeUtc - new DateTime(1970, 1, 1)).TotalMilliseconds;
        }

        public uint GetFileSize()
        {
            return (uint)file.Length;
        }
    }

    public class IedConnection : IDisposable
    {
        private class Attribute
        {
            public string[] Path;
            public FunctionalConstraint FC;
            public MmsType Type;
            public string Value;
        }

        private string device;
        private List<Attribute> model;

        /// <summary>
        /// Stored but never used here, whereas the library applies it to each request.
        /// </summary>
        public int RequestTimeout { get; set; }

        public static string DeviceRoot
        {
            get { return Environment.GetEnvironmentVariable("IEC61850_DEVICE_ROOT") ?? Path.Combine(Directory.GetCurrentDirectory(), "mms"); }
        }

        /// <summary>
        /// No network connection is made here: hostname only picks a folder under DeviceRoot, and
        /// tcpPort appears only in the error message.
        /// </summary>
        public void Connect(string hostname, int tcpPort)
        {
            string folder = Path.Combine(DeviceRoot, hostname);
            if (!Directory.Exists(folder))
                throw new IedConnectionException("No device at " + hostname + ":" + tcpPort, IedClientError.IED_ERROR_CONNECTION_REJECTED);
            device = folder;
            model = new List<Attribute>();
            string modelFile = folder + ".txt";
            if (File.Exists(modelFile))
            {
                foreach (string line in File.ReadAllLines(modelFile).Where(l => l.Trim().Length > 0))
                {
                    string[] field = line.Split(new[] { ',' }, 4);
                    model.Add(new Attribute
                    {
                        Path = field[0].Trim().Split('/', '.'),
                        FC = (FunctionalConstraint)Enum.Parse(typeof(FunctionalConstraint), field[1].Trim()),
                        Type = (MmsType)Enum.Parse(typeof(MmsType), "MMS_" + field[2].Trim()),
                        Value = field[3].Trim()
                    });
                }
            }
        }

        private string Store
        {
            get { return device ?? throw new IedConnectionException("Not connected", IedClientError.IED_ERROR_NOT_CONNECTED); }
        }

        // The distinct names found at one depth of the model below a given prefix.
        private string[] Names(string[] prefix, Func<Attribute, bool> filter = null)
        {
            return model.Where(a => a.Path.Length > prefix.Length && a.Path.Take(prefix.Length).SequenceEqual(prefix) && (filter == null || filter(a)))
                        .Select(a => a.Path[prefix.Length]).Distinct().ToArray();
        }

        private static string[] Split(string reference)
        {
            return reference.Split('/', '.');
        }

        /// <summary>
        /// fileStore is ignored here, and the model's logical devices come back either way, whereas
        /// the library lists the server's file directory when it is true.
        /// </summary>
        public string[] GetServerDirectory(bool fileStore)
        {
            return Names(new string[0]);
        }

        public string[] GetLogicalDeviceDirectory(string logicalDevice)
        {
            return Names(Split(logicalDevice));
        }

        public string[] GetLogicalNodeDirectory(string logicalNode, ACSIClass acsiClass)
        {
            // acsiClass is ignored here, so every child name under the node comes back; the
            // library lists only objects of the asked class, such as data sets or report control
            // blocks.
            return Names(Split(logicalNode));
        }

        public string[] GetDataDirectoryFC(string dataObject)
        {
            string[] prefix = Split(dataObject);
            return model.Where(a => a.Path.Length > prefix.Length && a.Path.Take(prefix.Length).SequenceEqual(prefix))
                        .Select(a => a.Path[prefix.Length] + "[" + a.FC + "]").Distinct().ToArray();
        }

        public MmsVariableSpecification GetVariableSpecification(string reference, FunctionalConstraint fc)
        {
            string[] path = Split(reference);
            Attribute leaf = model.FirstOrDefault(a => a.FC == fc && a.Path.SequenceEqual(path));
            if (leaf != null)
                return new MmsVariableSpecification(path.Last(), leaf.Type, new List<MmsVariableSpecification>());
            string[] children = Names(path, a => a.FC == fc);
            if (children.Length == 0)
                throw new IedConnectionException("No such object: " + reference, IedClientError.IED_ERROR_OBJECT_DOES_NOT_EXIST);
            return new MmsVariableSpecification(path.Last(), MmsType.MMS_STRUCTURE,
                children.Select(c => GetVariableSpecification(reference + "." + c, fc)).ToList());
        }

        public MmsValue ReadValue(string reference, FunctionalConstraint fc)
        {
            Attribute leaf = model.FirstOrDefault(a => a.FC == fc && a.Path.SequenceEqual(Split(reference)));
            if (leaf == null)
                throw new IedConnectionException("No such object: " + reference, IedClientError.IED_ERROR_OBJECT_DOES_NOT_EXIST);
            return new MmsValue(leaf.Type, leaf.Value);
        }

        private string Local(string remote)
        {
            return Path.Combine(Store, remote.Replace('\\', '/').Trim('/'));
        }

        public List<FileDirectoryEntry> GetFileDirectory(string directoryName)
        {
            string folder = Local(directoryName ?? "");
            if (!Directory.Exists(folder))
                throw new IedConnectionException("No such directory: " + directoryName, IedClientError.IED_ERROR_OBJECT_DOES_NOT_EXIST);
            return Directory.GetFiles(folder).Select(f => new FileDirectoryEntry(new FileInfo(f), Path.GetFileName(f))).ToList();
        }

        public void GetFile(string fileName, GetFileHandler handler, object parameter)
        {
            string file = Local(fileName);
            if (!File.Exists(file))
                throw new IedConnectionException("No such file: " + fileName, IedClientError.IED_ERROR_OBJECT_DOES_NOT_EXIST);
            byte[] data = File.ReadAllBytes(file);
            for (int offset = 0; offset < data.Length; offset += 4096)
            {
                if (!handler(parameter, data.Skip(offset).Take(4096).ToArray()))
                    break;
            }
        }

        /// <summary>
        /// This only forgets the device folder, whereas the library aborts the association with the
        /// server.
        /// </summary>
        public void Abort()
        {
            device = null;
        }

        public void Dispose()
        {
            device = null;
        }
    }
}
