using System;
using System.IO;
using Xunit;

namespace Pelvotor.Tests
{
    using PelvoTor.clr;

    public class EngineUtilitiesTests
    {
        [Fact]
        public void OptionsDefinedInASetAreStoredAndReadBackByPath()
        {
            var set = new LcUExOptionSet();
            set.DefineInt32("count", 5);
            set.DefineBoolean("enabled", true);
            // Registering the set under a name makes its options readable by "name.option" paths.
            LcUOption.DefineSet("tests.utilities", set);

            Assert.Equal(5, LcUOption.GetInt32("tests.utilities.count"));
            Assert.True(LcUOption.GetBoolean("tests.utilities.enabled"));
            Assert.True(LcUOption.SetInt32("tests.utilities.count", 9));
            Assert.Equal(9, LcUOption.GetInt32("tests.utilities.count"));

            // Reset restores the value given when the option was defined (5), not the last one
            // stored (9).
            LcUOption.ResetToDefaults("tests.utilities");
            Assert.Equal(5, LcUOption.GetInt32("tests.utilities.count"));
        }

        [Fact]
        public void AnOptionSetStoresAndReadsItsOwnOptions()
        {
            var set = new LcUExOptionSet();
            set.DefineFloat("scale", 1.5);
            Assert.True(set.SetFloat("scale", 2.5));

            var data = new LcUData();
            Assert.True(set.TryGetData("scale", data));
            Assert.True(data.IsFloat());
            Assert.Equal(2.5, data.GetSafeFloat());
            // Index 0, since scale is the first and only option defined.
            Assert.Equal(0, set.FindOption("scale"));
        }

        [Fact]
        public void StoringAnUndefinedOptionFails()
        {
            Assert.False(LcUOption.SetInt32("tests.utilities.undefined.value", 1));
            // An undefined option cannot be stored and reads as 0.
            Assert.Equal(0, LcUOption.GetInt32("tests.utilities.undefined.value"));
        }

        [Fact]
        public unsafe void ANativeObjectIsWrappedByItsWrapperClassName()
        {
            var name = new LcUName("RoamerGUI_ShowNames");
            // eDOES_NOT_OWN, so the wrapper made over name's handle takes no ownership from name.
            var init = new NWInit(name.Handle.ToPointer(), NWInit.EPtrType.eDOES_NOT_OWN, null);

            // The factory picks the wrapper type from its full class name.
            var wrapper = Assert.IsType<LcUName>(FactoryDict.Factory("PelvoTor.clr.LcUName", init));
            Assert.Equal("RoamerGUI_ShowNames", wrapper.GetName());
            // == is true across the two wrappers of the one native name.
            Assert.True(wrapper == name);
        }

        [Fact]
        public void AResourceStringAddedFromAStringFileIsFoundByName()
        {
            string dir = Path.Combine(Path.GetTempPath(), "pelvotor-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                // The file is written as sample.txt, while AddStrings is given the path without an
                // extension.
                File.WriteAllText(Path.Combine(dir, "sample.txt"), "# sample strings\ngreeting = Hello\n");

                Assert.True(LcUResource.AddStrings(Path.Combine(dir, "sample"), "sample."));
                Assert.True(LcUResource.HasString("sample.greeting"));
                Assert.Equal("Hello", LcUResource.FindString("sample.greeting"));
                // Keys are found only with the "sample." prefix that AddStrings was given.
                Assert.False(LcUResource.HasString("greeting"));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void AnErrorPostedToTheErrorChannelReachesTheErrorLog()
        {
            LcUError.Initialise();
            Assert.True(LcUError.IsInitialised());

            TextWriter saved = Console.Error;
            var log = new StringWriter();
            Console.SetError(log);
            try
            {
                LcUError.PostWideString(LcUSysError.Severity.eWARNING, "plug-in failed to load");
            }
            finally
            {
                // Console.Error is put back in finally, so a failing post leaves no later output
                // going to this log.
                Console.SetError(saved);
            }
            Assert.Contains("plug-in failed to load", log.ToString());
            Assert.Contains("eWARNING", log.ToString());
        }

        [Fact]
        public void AVectorIsFoundInTheListThatHoldsIt()
        {
            var path = new LcUInt32Vector();
            var paths = new System.Collections.Generic.List<LcUInt32Vector> { new LcUInt32Vector(), path };

            // Both vectors are empty, yet IndexOf gives 1, so the list does not match them by
            // content.
            Assert.Equal(1, paths.IndexOf(path));
            Assert.True(paths.Remove(path));
        }
    }
}
