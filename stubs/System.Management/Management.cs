// Stand-in for WMI (System.Management), which Mono does not provide. Only the class that the
// engine asks for, Win32_NetworkAdapterConfiguration, is answered, from this machine's network
// interfaces; MacAddress is written as WMI writes it (upper-case hex pairs joined by ':').
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;

namespace System.Management
{
    /// <summary>
    /// Only Description and MacAddress are set on each adapter, unlike WMI's
    /// Win32_NetworkAdapterConfiguration, which also carries properties such as IPEnabled; here the
    /// indexer throws ManagementException for any other name.
    /// </summary>
    public class ManagementClass
    {
        private readonly string className;

        public ManagementClass(string path)
        {
            className = path;
        }

        public ManagementObjectCollection GetInstances()
        {
            if (className != "Win32_NetworkAdapterConfiguration")
                throw new ManagementException("Not found: " + className);
            var adapters = new List<ManagementObject>();
            foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
            {
                byte[] mac = nic.GetPhysicalAddress().GetAddressBytes();
                var properties = new Dictionary<string, object>();
                properties["Description"] = nic.Description;
                properties["MacAddress"] = mac.Length == 0 || mac.All(b => b == 0) ? null : string.Join(":", mac.Select(b => b.ToString("X2")));
                adapters.Add(new ManagementObject(properties));
            }
            return new ManagementObjectCollection(adapters);
        }
    }

    public class ManagementObject : IDisposable
    {
        private readonly Dictionary<string, object> properties;

        internal ManagementObject(Dictionary<string, object> properties)
        {
            this.properties = properties;
        }

        public object this[string propertyName]
        {
            get { return properties.TryGetValue(propertyName, out object value) ? value : throw new ManagementException("Not found: " + propertyName); }
        }

        public void Dispose()
        {
        }
    }

    public class ManagementObjectCollection : IEnumerable
    {
        private readonly List<ManagementObject> objects;

        internal ManagementObjectCollection(List<ManagementObject> objects)
        {
            this.objects = objects;
        }

        public IEnumerator GetEnumerator()
        {
            return objects.GetEnumerator();
        }
    }

    public class ManagementException : Exception
    {
        public ManagementException(string message) : base(message)
        {
        }
    }
}
