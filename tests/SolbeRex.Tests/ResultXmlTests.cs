/*
 * Checks the XML shapes exchanged with the host. It checks CalculatorResult's element and
 * attribute names, and collision XML read by XmlSerializer into the panel's rows. A construction
 * animation tree and a ColorResult are each serialized, deserialized and compared.
 */
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Serialization;
using SolbeRex.Dialogs.BuildingAnimation.Model.Domain;
using SolbeRex.Dialogs.Calculator.Model;
using SolbeRex.Dialogs.CollisionPanel.Model.Domain;
using SolbeRex.Dialogs.CollisionPanel.ViewModel.DesignModel;
using SolbeRex.Model;
using Xunit;

namespace SolbeRex.Tests
{
    public class ResultXmlTests
    {
        /// <summary>
        /// Deserialize throws if the root element does not match the root that XmlSerializer
        /// expects for T.
        /// </summary>
        private static T FromXml<T>(string xml)
        {
            using (StringReader reader = new StringReader(xml))
                return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
        }

        private static string ToXml<T>(T value)
        {
            using (StringWriter writer = new StringWriter())
            {
                new XmlSerializer(typeof(T)).Serialize(writer, value);
                return writer.ToString();
            }
        }

        [Fact]
        public void CalculatorResultUsesTheHostsNames()
        {
            XElement root = XElement.Parse(new CalculatorResult { IsOk = true, EnteredValue = 2.5, Width = 240, Height = 330 }.ToXML());

            Assert.Equal("CalculatorInputDlgResult", root.Name.LocalName);
            // The bool is written as lowercase true and the double as "2.5".
            Assert.Equal("true", (string)root.Attribute("_isOk"));
            Assert.Equal("2.5", (string)root.Attribute("_value"));
            Assert.Equal("240", (string)root.Attribute("_width"));
            Assert.Equal("330", (string)root.Attribute("_height"));
        }

        [Fact]
        public void CollisionXmlFillsThePanelRows()
        {
            // Count is an attribute beside the Item elements, and the ids are text in the XML.
            const string xml = "<Collisions><_collItems Count=\"2\">" +
                "<Item _type1=\"Wall\" _id1=\"12\" _style1=\"Brick\" _type2=\"Slab\" _id2=\"40\" _style2=\"Concrete\"/>" +
                "<Item _type1=\"Beam\" _id1=\"7\" _style1=\"\" _type2=\"Column\" _id2=\"8\" _style2=\"Steel\"/>" +
                "</_collItems></Collisions>";
            CollisionPanelDesignModel panel = new CollisionPanelDesignModel();

            // Each Item becomes one row of CollisionItems.
            panel.UpdateCollisionData(FromXml<Collisions>(xml));

            Assert.Equal(2, panel.CollisionItems.Count);
            // The arrays compare element by element as boxed values, so the ids must come back as
            // int 12 and 40, not as strings or another numeric type.
            Assert.Equal(new object[] { "Wall", 12, "Brick", "Slab", 40, "Concrete" },
                new object[] { panel.CollisionItems[0].Type1, panel.CollisionItems[0].Id1, panel.CollisionItems[0].Style1,
                               panel.CollisionItems[0].Type2, panel.CollisionItems[0].Id2, panel.CollisionItems[0].Style2 });
            // An empty style on the second item does not stop its row being read.
            Assert.Equal(8, panel.CollisionItems[1].Id2);
        }

        [Fact]
        public void AnimationTreeRoundTrips()
        {
            // Two levels of nodes: the outer node has an empty Periods array with Count 0, and the
            // inner one has a single period.
            ConstructionAnimation animation = new ConstructionAnimation
            {
                SessionId = "s1",
                Duration = 12,
                Nodes = new ConstructionAnimationNodeArray
                {
                    Count = 1,
                    Nodes = new[]
                    {
                        new ConstructionAnimationNode
                        {
                            Guid = "g1", Name = "Ground floor", Description = "",
                            Periods = new ConstructionAnimationPeriodArray { Count = 0, Periods = new ConstructionAnimationPeriod[0] },
                            Nodes = new ConstructionAnimationNodeArray
                            {
                                Count = 1,
                                Nodes = new[]
                                {
                                    new ConstructionAnimationNode
                                    {
                                        Guid = "g2", Name = "Walls",
                                        Periods = new ConstructionAnimationPeriodArray
                                        {
                                            Count = 1,
                                            Periods = new[] { new ConstructionAnimationPeriod { Guid = "p1", StartDate = 1700000000, EndDate = 1700172800, Color = 5, ColorRgb = 255, Phase = 2, Filter = "F" } }
                                        }
                                    }
                                }
                            }
                        }
                    }
                },
                UserTypes = new ConstructionAnimationTypes { Items = new ConstructionAnimationTypeArray { Count = 1, Types = new[] { new ConstructionAnimationType { Name = "Walls" } } } }
            };

            // The whole tree goes through XmlSerializer and back.
            ConstructionAnimation back = FromXml<ConstructionAnimation>(ToXml(animation));

            Assert.Equal("s1", back.SessionId);
            Assert.Equal(12, back.Duration);
            ConstructionAnimationNode walls = back.Nodes.Nodes.Single().Nodes.Nodes.Single();
            Assert.Equal("Walls", walls.Name);
            ConstructionAnimationPeriod period = walls.Periods.Periods.Single();
            // StartDate and EndDate must come back as ulong for the boxed comparison to hold.
            Assert.Equal(new object[] { "p1", 1700000000UL, 1700172800UL, 5, 255, 2, "F" },
                new object[] { period.Guid, period.StartDate, period.EndDate, period.Color, period.ColorRgb, period.Phase, period.Filter });
            Assert.Equal("Walls", back.UserTypes.Items.Types.Single().Name);
        }

        [Fact]
        public void ColorResultRoundTripsItsFlags()
        {
            // -0x1000005 is -((1 << 24) | 5), the negative RGB form for table 1 with RGB 5, which
            // matches RGB = 5.
            ColorResult back = ColorResult.FromXml(new ColorResult { ResultOK = true, IsLayerColor = true, LogicalColor = -0x1000005, RGB = 5, ColorName = "Custom - red" }.ToXML());

            Assert.True(back.ResultOK);
            Assert.True(back.IsLayerColor);
            // A flag that was not set stays false after the round trip.
            Assert.False(back.IsNoColor);
            Assert.Equal(-0x1000005, back.LogicalColor);
            Assert.Equal("Custom - red", back.ColorName);
        }
    }
}
