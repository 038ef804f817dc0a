/*
 * Checks the sectioned key=value reader. Text parsed through the constructor, Load, LoadNew,
 * LoadNewFile or LoadFromEmbeddedResource ends up in sections read with GetSection and
 * GetProperty, and SetProperty adds to them. The last test needs test.properties embedded in this
 * assembly and a writable temp directory.
 */
using System.Collections;
using System.IO;
using Com.Sellato.Utils;
using Xunit;

namespace Com.Sellato.Tests
{
    public class PropertiesTests
    {
        [Fact]
        public void Properties_ReadSectionsAndPairs_InOrder_SkippingComments()
        {
            // Keys before any header go into the "" section, and a line starting with # after
            // indentation is skipped. Nothing around = is trimmed, so the key is "key " and the
            // value " a # b" keeps its inline #.
            Properties props = new Properties("top=1\n  # a comment\n[db]\nfile=CicCcwDb.xml\nkey = a # b\n\n[empty]\n");

            Assert.Equal("1", props.GetProperty("", "top"));
            Assert.Equal("CicCcwDb.xml", props.GetProperty("db", "file"));
            Assert.Equal(" a # b", props.GetProperty("db", "key "));
            Assert.Equal(new object[] { "file", "key " }, new ArrayList(props.GetSection("db").Keys).ToArray());
            Assert.Empty(props.GetSection("empty"));
            // Missing sections and keys give null, while a header with no pairs gives an empty
            // section.
            Assert.Null(props.GetSection("none"));
            Assert.Null(props.GetProperty("none", "file"));
            Assert.Null(props.GetProperty("db", "none"));
        }

        [Fact]
        public void Properties_SetLoadAndClear()
        {
            Properties props = Properties.LoadNew("[empty]\n[db]\nfile=a.xml\n");
            // Unlike the constructor, LoadNew drops a section that has no pairs.
            Assert.Null(props.GetSection("empty"));

            props.SetProperty("db", "file", "b.xml");
            props.SetProperty("new", "x", "1");
            Assert.Equal("b.xml", props.GetProperty("db", "file"));
            Assert.Equal("1", props.GetProperty("new", "x"));

            // Load replaces all earlier content, including sections that SetProperty added.
            props.Load("[other]\ny=2");
            Assert.Null(props.GetSection("db"));
            Assert.Equal("2", props.GetProperty("other", "y"));

            props.Clear();
            Assert.Null(props.GetSection("other"));
        }

        [Fact]
        public void Properties_LoadFromAFile_AndFromAnEmbeddedResource()
        {
            string file = Path.Combine(Path.GetTempPath(), "cic-test.properties");
            File.WriteAllText(file, "[db]\nfile=from-file.xml\n");
            Assert.Equal("from-file.xml", Properties.LoadNewFile(file).GetProperty("db", "file"));

            Properties embedded = Properties.LoadFromEmbeddedResource(typeof(PropertiesTests).Assembly, "test.properties");
            Assert.Equal("CicCcwDb.xml", embedded.GetProperty("db", "file"));
        }
    }
}
