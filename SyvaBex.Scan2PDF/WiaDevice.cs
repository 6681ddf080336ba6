using WIA;

namespace SyvaBex.Scan2PDF
{
    /// <summary>
    /// A WIA scanner in the device list. ReInit connects again and takes the device's first item,
    /// whose properties the scan then sets.
    /// </summary>
    public class WiaDevice
    {
        DeviceInfo deviceInfo;
        string name = "";

        public WiaDevice(DeviceInfo deviceInfo)
        {
            this.deviceInfo = deviceInfo;
            DeviceID = deviceInfo.DeviceID;
            // With no property called "Name", the list shows an empty string.
            foreach (Property p in deviceInfo.Properties)
                if (p.Name == "Name")
                    name = p.get_Value().ToString();
        }

        public string DeviceID { get; private set; }

        public Item Item { get; private set; }

        public WIA.Properties ItemProperties
        {
            get { return Item.Properties; }
        }

        public void ReInit()
        {
            // WIA collections count from 1, so this takes the first item. Item stays null until
            // this runs, so ItemProperties throws before the first call.
            Item = deviceInfo.Connect().Items[1];
        }

        public override string ToString()
        {
            return name;
        }
    }

    public static class WiaPropertiesExtensions
    {
        public static void SetPropValue(this WIA.Properties properties, string name, object value)
        {
            foreach (Property p in properties)
                if (p.Name == name)
                {
                    // set_Value takes its argument by ref, so the parameter itself is passed. A
                    // name that no property has is ignored without error.
                    p.set_Value(ref value);
                    return;
                }
        }
    }
}
