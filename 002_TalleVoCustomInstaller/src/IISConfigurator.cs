/*
 * Reads and changes the IIS metabase through System.DirectoryServices entries rooted at
 * InstallerProperties.IISRootPath. Websites are chosen by their ServerComment display name, which
 * GetIISWebSiteInstanceId turns into the site's entry name; paths of the form "<root>/<id>/Root"
 * then reach the site's virtual directories. Virtual directories are created, updated, attached to
 * pools through the "AppCreate3" method, queried and deleted, and pools are added under
 * "<root>/AppPools". Most methods log failures and report them as false, null or an empty string
 * instead of throwing.
 */
using System;
using System.DirectoryServices;
using TalleVo.CustomInstaller.Utilities;

namespace TalleVo.CustomInstaller
{
    public class IISConfigurator
    {
        /// <summary>
        /// Returns every child of the root entry; LoadIISWebSites keeps only those whose schema
        /// class is IIsWebServer.
        /// </summary>
        public static DirectoryEntries GetIISRootWebsList()
        {
            DirectoryEntry objEntry = null;
            try
            {
                objEntry = new DirectoryEntry(InstallerProperties.IISRootPath);
            }
            catch (Exception ex)
            {
                LogUtility.WriteErrorEventLog("IISConfigurator", ex.Message);
            }
            return objEntry.Children;
        }

        /// <summary>
        /// Each child of "&lt;root&gt;/AppPools" is a pool, and the form lists these children by
        /// entry name.
        /// </summary>
        public static DirectoryEntries GetApplicationPoolList()
        {
            DirectoryEntry objEntry = null;
            try
            {
                objEntry = new DirectoryEntry(InstallerProperties.IISRootPath + "/AppPools");
            }
            catch (Exception ex)
            {
                LogUtility.WriteErrorEventLog("IISConfigurator", ex.Message);
            }
            return objEntry.Children;
        }

        /// <summary>
        /// Returns true when the directory was written and, if a pool name was given, assigned to
        /// that pool. Returns false when the site name matches no site or when any step throws.
        /// </summary>
        public static bool CreateVirtualDirectory(string virtualDirectoryName, string webSiteName, string applicationPoolName)
        {
            try
            {
                string instanceId = GetIISWebSiteInstanceId(webSiteName);
                if (!instanceId.Equals(string.Empty))
                {
                    DirectoryEntry parentDirectory = new DirectoryEntry(string.Format("{0}/{1}/Root",
                        InstallerProperties.IISRootPath, instanceId));
                    DirectoryEntry newDirectory;

                    // Check if virtual directory exists.
                    try
                    {
                        // Find throws when no such child exists, so the catch is the creation
                        // path, and an existing directory is updated in place.
                        newDirectory = parentDirectory.Children.Find(virtualDirectoryName, "IIsWebVirtualDir");
                    }
                    catch
                    {
                        //No directory found, Create a new directory.
                        newDirectory = parentDirectory.Children.Add(virtualDirectoryName, "IIsWebVirtualDir");
                    }
                    // TARGETDIR loses its last character, so "C:\Site\" becomes "C:\Site". An
                    // empty TARGETDIR makes Remove throw, and the method then returns false.
                    newDirectory.Properties["Path"][0] = InstallerProperties.Parameters["TARGETDIR"].Remove(InstallerProperties.Parameters["TARGETDIR"].Length - 1);
                    newDirectory.Properties["AppIsolated"][0] = "1";
                    newDirectory.Properties["AccessScript"][0] = true;
                    // For example, instance id "1" and name "App" give "LM/W3SVC/1/Root/App".
                    newDirectory.Properties["AppRoot"][0] = "LM/W3SVC/" + instanceId + "/Root/" + virtualDirectoryName;
                    // The directory is committed before the pool step so that the entry exists
                    // when it is found again and invoked below.
                    newDirectory.CommitChanges();

                    // A null or empty pool name skips pool assignment and leaves AppIsolated at
                    // "1".
                    if (applicationPoolName != null && !applicationPoolName.Equals(string.Empty))
                    {
                        newDirectory = parentDirectory.Children.Find(virtualDirectoryName, "IIsWebVirtualDir");
                        object[] param = new object[] { 0, applicationPoolName, false }; //In Process Pool
                        // This passes false as the third argument, whereas
                        // SetVirtualDirectoryToPool passes true. AppIsolated is then overwritten
                        // with "2".
                        newDirectory.Invoke("AppCreate3", param);
                        newDirectory.Properties["AppIsolated"][0] = "2";
                        newDirectory.Properties["AppFriendlyName"][0] = virtualDirectoryName;
                        newDirectory.CommitChanges();
                    }

                    return true;
                }
            }
            catch (Exception ex)
            {
                LogUtility.WriteErrorEventLog("CreateVirtualDirectory", ex.Message);
            }
            return false;
        }

        /// <summary>
        /// Scans the root's children for the first IIsWebServer whose ServerComment equals the name
        /// exactly, case included, and returns that entry's name as the instance id. An empty
        /// string means no match or an error, and callers treat it as an unknown site.
        /// </summary>
        private static string GetIISWebSiteInstanceId(string webSiteName)
        {
            DirectoryEntry objEntry = null;
            try
            {
                objEntry = new DirectoryEntry(InstallerProperties.IISRootPath);
                foreach (DirectoryEntry dir in objEntry.Children)
                {
                    if (dir.SchemaClassName.Equals("IIsWebServer") && dir.Properties["ServerComment"].Value.ToString().Equals(webSiteName))
                    {
                        return dir.Name;
                    }
                }
            }
            catch (Exception ex)
            {
                LogUtility.WriteErrorEventLog("IISConfigurator", ex.Message);
            }
            return string.Empty;
        }

        /// <summary>
        /// Attaches an existing virtual directory entry to the named pool, using the entry's own
        /// name as its friendly name, and commits. Returns false if the invoke or the commit
        /// throws.
        /// </summary>
        public static bool SetVirtualDirectoryToPool(DirectoryEntry virtualDirectoryDetails, string applicationPoolName)
        {
            try
            {
                string dirName = virtualDirectoryDetails.Name;
                object[] vDirParams = new object[] { 0, applicationPoolName, true };
                virtualDirectoryDetails.Invoke("AppCreate3", vDirParams);
                virtualDirectoryDetails.Properties["AppIsolated"][0] = "2";
                virtualDirectoryDetails.Properties["AppFriendlyName"][0] = dirName;
                virtualDirectoryDetails.CommitChanges();

                return true;
            }
            catch (Exception ex)
            {
                LogUtility.WriteErrorEventLog("SetVirtualDirectoryToPool", ex.Message);
            }
            return false;
        }

        /// <summary>
        /// Adds a pool entry of class IISApplicationPool under "&lt;root&gt;/AppPools" with
        /// AppPoolIdentityType "2". Any exception, from Add or from CommitChanges, yields false.
        /// </summary>
        public static bool CreateApplicationPool(string poolName)
        {
            try
            {
                DirectoryEntry appPool = new DirectoryEntry(InstallerProperties.IISRootPath + "/AppPools");
                DirectoryEntry objEntry = appPool.Children.Add(poolName, "IISApplicationPool");
                objEntry.Properties["AppPoolIdentityType"][0]= "2";
                objEntry.CommitChanges();

                return true;
            }
            catch (Exception ex)
            {
                LogUtility.WriteErrorEventLog("CreateApplicationPool", ex.Message);
            }
            return false;
        }

        /// <summary>
        /// Returns null when the site is unknown or the directory is absent, since Find throws in
        /// the latter case.
        /// </summary>
        public static DirectoryEntry GetVirtualDirectory(string virtualDirectoryName, string webSiteName)
        {
            string instanceId = GetIISWebSiteInstanceId(webSiteName);
            if (!instanceId.Equals(string.Empty))
            {
                DirectoryEntry parentDirectory = new DirectoryEntry(InstallerProperties.IISRootPath + "/" + instanceId + "/Root");
                try
                {
                    return parentDirectory.Children.Find(virtualDirectoryName, "IIsWebVirtualDir");
                }
                catch (Exception ex)
                {
                    LogUtility.WriteErrorEventLog("GetVirtualDirectory", ex.Message);
                }
            }
            return null;
        }

        /// <summary>
        /// Absence is detected by Find throwing, so a merely missing directory also writes an error
        /// event before false is returned.
        /// </summary>
        public static bool VirtualDirectoryExists(string virtualDirectoryName, string webSiteName)
        {
            string instanceId = GetIISWebSiteInstanceId(webSiteName);
            if (!instanceId.Equals(string.Empty))
            {
                DirectoryEntry parentDirectory = new DirectoryEntry(InstallerProperties.IISRootPath + "/" + instanceId + "/Root");
                try
                {
                    parentDirectory.Children.Find(virtualDirectoryName, "IIsWebVirtualDir");
                    return true;
                }
                catch (Exception ex)
                {
                    LogUtility.WriteErrorEventLog("VirtualDirectoryExists", ex.Message);
                }
            }
            return false;
        }

        /// <summary>
        /// Returns false for a null entry, or when the parent's Delete or the commit throws.
        /// </summary>
        public static bool DeleteVirtualDirectory(DirectoryEntry virtualDirectoryEntry)
        {
            try
            {
                if (virtualDirectoryEntry != null)
                {
                    // Delete is a container operation: it is invoked on the entry's parent, with
                    // the entry's own class and name.
                    object[] param = new object[] { virtualDirectoryEntry.SchemaClassName, virtualDirectoryEntry.Name };
                    virtualDirectoryEntry.Parent.Invoke("Delete", param);
                    virtualDirectoryEntry.CommitChanges();

                    return true;
                }
            }
            catch (Exception ex)
            {
                LogUtility.WriteErrorEventLog("DeleteVirtualDirectory", ex.Message);
            }
            return false;
        }
    }

}
