// Plain stand-in for the QASA host application: how it finds its plug-ins.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Qtech.Qasa.PluginInterface;

namespace QasaHost
{
    /// <summary>
    /// Finds the plug-ins in the CalvaLin assemblies of a folder.
    /// </summary>
    public static class PluginLoader
    {
        /// <summary>
        /// Makes one instance of every public IPlugin class in the folder's CalvaLin.*.dll files,
        /// ordered by mModulePart, mGroupKey and mName.
        /// </summary>
        public static List<IPlugin> FindPlugins(string folder)
        {
            List<IPlugin> myPlugins = new List<IPlugin>();
            foreach (string myFile in Directory.GetFiles(folder, "CalvaLin.*.dll"))
            {
                Assembly myAssembly = Assembly.LoadFrom(myFile);
                foreach (Type myType in myAssembly.GetExportedTypes())
                {
                    if (myType.IsClass && !myType.IsAbstract && typeof(IPlugin).IsAssignableFrom(myType))
                    {
                        myPlugins.Add((IPlugin)Activator.CreateInstance(myType));
                    }
                }
            }
            return myPlugins.OrderBy(p => p.mModulePart).ThenBy(p => p.mGroupKey).ThenBy(p => p.mName).ToList();
        }
    }
}
