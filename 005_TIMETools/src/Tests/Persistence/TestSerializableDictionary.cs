/*
 * Round-trips a SerializableDictionary through XmlSerializer inside a holder class and checks that
 * both its entries and a field written after it come back.
 */
using System.IO;
using System.Xml.Serialization;
using NUnit.Framework;
using TIME.Tools.Collections;

namespace TIME.Tools.Tests.Persistence
{
    [TestFixture]
    public class TestSerializableDictionary
    {
        public class Holder
        {
            public SerializableDictionary<string, double> States = new SerializableDictionary<string, double>();
            /// <summary>
            /// After follows States so the test fails if reading the dictionary consumes or skips
            /// the next element.
            /// </summary>
            public int After;
        }

        [Test]
        public void testXmlRoundTrip()
        {
            Holder h = new Holder {After = 3};
            h.States.Add("store", 1.5);
            h.States.Add("level", -2.0);
            XmlSerializer serializer = new XmlSerializer(typeof (Holder));
            StringWriter text = new StringWriter();
            serializer.Serialize(text, h);
            Holder back = (Holder) serializer.Deserialize(new StringReader(text.ToString()));
            Assert.AreEqual(h.States, back.States);
            Assert.AreEqual(3, back.After, "the element after the dictionary is read too");
        }
    }
}
