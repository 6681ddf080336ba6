/*
 * Collects a hardware snapshot when the object is built: the OS major and minor digits, the
 * processor count, counts of fixed and optical logical drives, physical memory in 128 MB units,
 * the count of physical disks with the largest size in 4 GB units, the BIOS manufacturer and
 * version, and the MAC addresses joined by '|'. The constructor calls ReadInfo, which runs each
 * WMI or NetworkInformation query in turn. Each query method resets its own fields first, so a
 * repeated call gives fresh values rather than running totals.
 */
using System;
using System.Management;	
using System.Net.NetworkInformation;


namespace SyvaBex.Info {
    /// <summary>
    /// This class contains general hardware info.
    /// </summary>
    public class HW {
        string osVer;

        byte hardDiskCount;
        ushort biggerDiskSize; //multiplu de 4GB
        byte processorCount;
        byte partitionCount;
        byte opticalDiskCount;
        byte totalMemory; //multiplu de 128MB
        string bios;
        string nics;



        /// <summary>
        /// Enumerates the logical partitions and optical drives.
        /// </summary>
        void EnumLogicalAndOpticalDisks() {
            // Counters start at zero so that a second call counts again instead of adding to
            // earlier totals.
            partitionCount=0;
            opticalDiskCount=0;
            using(ManagementClass searcher = new ManagementClass("Win32_LogicalDisk")) {
                foreach(ManagementObject disk in searcher.GetInstances()) {
                    // DriveType 3 counts as a partition and 5 as an optical drive; every other
                    // drive type is passed over.
                    uint driveType = Convert.ToUInt32(disk.GetPropertyValue("DriveType"));
                    if(driveType==3) //drive fix
                        partitionCount++;
                    else
                        if(driveType==5) //optical drive
                            opticalDiskCount++;
                    // Each WMI instance is disposed as soon as its property has been read.
                    disk.Dispose();
                }
            }
        }
        /// <summary>
        /// Retrieves the ram.
        /// </summary>
        void ComputerSystem() {
            totalMemory= 0;
            using(ManagementClass searcher = new ManagementClass("Win32_ComputerSystem")) {
                foreach(ManagementObject disk in searcher.GetInstances()) {
                    ulong ram = Convert.ToUInt64(disk.GetPropertyValue("TotalPhysicalMemory"));
                    // 128*1024*1024 = 134217728 still fits in an int constant, so no widening is
                    // needed here.
                    ulong tmp = 128*1024*1024;
                    // The division truncates and 1 is added, so the result rounds up and an exact
                    // multiple still gains one unit: 4 GB gives 4294967296/134217728 = 32, plus 1
                    // = 33.
                    totalMemory= (byte)(ram/tmp+1);
                    disk.Dispose();
                    // Only the first Win32_ComputerSystem instance is read.
                    break;
                }
            }
        }

        /// <summary>
        /// Enumerates the HDDs of the current machine.
        /// </summary>
        void EnumHardDisks() {
            hardDiskCount=0;
            biggerDiskSize=0;
            // Holds the largest Size seen so far; it stays 0 when no disk is reported.
            ulong size=0;

            /** look for all hard disk drives */
            using(ManagementClass searcher = new ManagementClass("Win32_DiskDrive")) {
                foreach(ManagementObject disk in searcher.GetInstances()) {
                    ulong currSize = Convert.ToUInt64(disk.GetPropertyValue("Size"));
                    if(size==0 || currSize>size)
                        size=currSize;
                    // Every instance is counted, whatever its size.
                    hardDiskCount++;
                    disk.Dispose();
                }
                // The divisor is widened to ulong before the multiplication by 4, because
                // 1024*1024*1024*4 as an int constant would overflow at compile time.
                ulong div =1024*1024*1024;
                div*=4;
                // Truncating division: a 500,000,000,000 byte disk gives 500000000000/4294967296 =
                // 116.
                biggerDiskSize = (ushort)(size/div);
            }
        }

        /// <summary>
        /// Retreieves the BIOS.
        /// </summary>
        void Bios() {
            bios="";
            /** look for BIOS */
            using(ManagementClass searcher = new ManagementClass("Win32_Bios")) {
                foreach(ManagementObject disk in searcher.GetInstances()) {
                    bios= disk.GetPropertyValue("Manufacturer")as string;
                    if(!string.IsNullOrEmpty(bios))
                        bios+= disk.GetPropertyValue("Version") as string;
                    disk.Dispose();
                    break;
                }
            }
        }

        /// <summary>
        /// Enumerates all network interfaces.
        /// </summary>
        void EnumNetworkInterfaces() {
            nics="";
            // Unlike ProductActivation.EnumNICs, interfaces of every type are included here.
            foreach(NetworkInterface ni in NetworkInterface.GetAllNetworkInterfaces()) {
                try {
                    System.Net.NetworkInformation.PhysicalAddress pa=ni.GetPhysicalAddress();
                    string s=pa.ToString().Trim();
                    if(!string.IsNullOrEmpty(s))
                        nics+= s.ToUpper()+"|";
                } catch {
                }
            }
            // Removes the trailing separator, so "AA|BB|" becomes "AA|BB".
            nics = nics.Trim('|');
        }


        void ReadInfo() {
            //os
            Version ver= System.Environment.OSVersion.Version;
            // The digits are joined with no separator, so version 6.1 gives "61".
            osVer=ver.Major.ToString()+ver.Minor.ToString();

            //processors
            processorCount=(byte)System.Environment.ProcessorCount;

            //disks
            EnumLogicalAndOpticalDisks();
            ComputerSystem();
            EnumHardDisks();
            
            //bios
            Bios();
            //nic
            EnumNetworkInterfaces();
        }

        /// <summary>
        /// Default constructor.
        /// </summary>
        public HW() {
            // Building an HW instance runs all of the queries at once.
            ReadInfo();
        }
    }
}
