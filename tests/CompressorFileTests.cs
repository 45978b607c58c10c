/*
 * Writes a LimitEdit with non-default values to a unique temporary file through Serializer, reads
 * it back and compares every public property, deleting the file afterwards.
 */
using System;
using System.IO;
using System.Reflection;
using DCS_100.Model;
using DCS_100.MyInformations;
using Xunit;

namespace Program.Tests
{
    public class CompressorFileTests
    {
        // The calls of MinorData.SaveCompressor/LoadCompressor without their dialogs and message boxes.
        [Fact]
        public void CompressorFileKeepsEveryProperty()
        {
            LimitEdit saved = new LimitEdit { Attack = 300, Bypass = 1, Gain = 5, Ratio = 9, Boost = 4, Release = 1200, Threshold = 17 };
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".combin");
            try
            {
                // A missing file gives false, so true after saving shows the file exists and is no
                // longer held open.
                Assert.False(MyFileOperator.CanOpenExclusively(path));
                Serializer.SaveBinFile(saved, path);
                Assert.True(MyFileOperator.CanOpenExclusively(path));

                LimitEdit read = Serializer.ReadBinFile(path) as LimitEdit;
                Assert.NotNull(read);
                foreach (PropertyInfo property in typeof(LimitEdit).GetProperties())
                {
                    // Each saved value must differ from its type's default, or a property the file
                    // lost would still compare equal after reading.
                    Assert.NotEqual(Activator.CreateInstance(property.PropertyType), property.GetValue(saved));
                    Assert.Equal(property.GetValue(saved), property.GetValue(read));
                }
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
