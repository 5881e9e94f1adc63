using System;
using System.IO;
using System.Reflection;
using Xunit;

namespace SydeNex.Tests
{
    public class LoadResourceDLLTests
    {
        [Fact]
        public void RegistDLL_HandsOutEachEmbeddedDllOnceAndRefusesOtherNames()
        {
            // As in App's constructor: the calling assembly, here this one, holds the ".dll"
            // resources. The GMap stand-in is one of them, and is kept out of the output folder.
            LoadResourceDLL.RegistDLL();
            const string name = "GMap.NET.WindowsPresentation, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null";

            Assembly served = Assembly.Load(name);
            Assert.Equal(name, served.FullName);
            Assert.Equal("", served.Location);

            // The runtime wraps what the handler throws.
            var again = Assert.Throws<FileLoadException>(() => Assembly.Load(name));
            Assert.IsType<DllNotFoundException>(again.InnerException);
            var never = Assert.Throws<FileLoadException>(() => Assembly.Load("NeverEmbedded, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null"));
            Assert.IsType<DllNotFoundException>(never.InnerException);
        }
    }
}
