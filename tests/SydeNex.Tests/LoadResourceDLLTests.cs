using System;
using System.IO;
using System.Reflection;
using Xunit;

namespace SydeNex.Tests
{
    public class LoadResourceDLLTests
    {
        [Fact]
        public void RegistDLL_HandsOutEachEmbeddedDllOnceAndLeavesOtherNamesToTheRuntime()
        {
            // As in App's constructor: the calling assembly, here this one, holds the ".dll"
            // resources. The GMap stand-in is one of them, and is kept out of the output folder.
            LoadResourceDLL.RegistDLL();
            const string name = "GMap.NET.WindowsPresentation, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null";

            Assembly served = Assembly.Load(name);
            Assert.Equal(name, served.FullName);
            Assert.Equal("", served.Location);

            // For a name it does not hold, or holds no more, the handler answers null, so the
            // runtime's own not-found comes back, unwrapped.
            var again = Assert.Throws<FileNotFoundException>(() => Assembly.Load(name));
            Assert.Null(again.InnerException);
            var never = Assert.Throws<FileNotFoundException>(() => Assembly.Load("NeverEmbedded, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null"));
            Assert.Null(never.InnerException);
        }
    }
}
