/*
 * Abstract base for scenario variators. It keeps the event that releases the variation, either
 * passed in directly or rebuilt from a node's scenarioEvent child, and leaves serialization and
 * the reaction to incoming events to subclasses.
 */
using System.Xml;

namespace PRIREREN.Scenarii
{
	public abstract class ScenarioVariator : ISerializationViaXML
	{
		protected ScenarioEvent _releaser;
		
		public abstract void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode);
		
		public ScenarioVariator(ScenarioEvent releaser)
		{
			_releaser = releaser;
		}
		
		public ScenarioVariator(XmlNode currentNode)
		{
			XmlNode releaserNode = currentNode.SelectSingleNode("scenarioEvent");
			_releaser = ScenarioEvent.CreateEventFromType(releaserNode);
		}
		public abstract void ReceiveScenarioEvent(ScenarioEvent releaser, BoardRulesManager boardRulesManager);
	}
}
