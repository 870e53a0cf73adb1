/*
 * Bundles a board rules manager, a camera flag, a distance, a score and a scenario so they can be
 * written to XML and rebuilt from it. One constructor takes live values; the other reads the
 * children that StaticXMLConvert writes under a parent node. Loading looks each element up by
 * name, so write order does not matter, but each element must be present: a missing one makes
 * SelectSingleNode return null and the following InnerText access throws. Only the scenario needs
 * type dispatch, driven by a 'type' attribute on its node.
 */
using System;
using System.Xml;
using PRIREREN.Scenarii;
using UnityEngine;

namespace PRIREREN
{
  public class RemovableGSDataContainer : ISerializationViaXML
  {
    BoardRulesManager _brm;
    bool _cameraSaved;
    float _distance;
    int _score;
    Scenario _scenario;

    /// <summary>
    /// Keeps the passed objects as given; StaticXMLConvert later calls methods on the board rules
    /// manager and the scenario, so neither may be null.
    /// </summary>
    public RemovableGSDataContainer(BoardRulesManager boardRulesManager, bool cameraSaved, float distance, int score, Scenario scenario)
    {
      _brm = boardRulesManager;
      _cameraSaved = cameraSaved;
      _distance = distance;
      _scenario = scenario;
      _score = score;
    }

    public RemovableGSDataContainer(XmlNode currentNode)
    {
      Logger.Log("[RemovableGSDataContainer] creation via xml, node: " + currentNode.LocalName);
      // The board rules manager rebuilds itself from a 'brm' child, so its own converter has to
      // emit that element under the same parent.
      _brm = new BoardRulesManager(currentNode.SelectSingleNode("brm"));
      // Only the exact text '1' reads as true; '0', 'true' or anything else reads as false.
      _cameraSaved = currentNode.SelectSingleNode("CameraSaved").InnerText.CompareTo("1") == 0;
      // Convert.ToSingle parses with the current culture, as does the float's ToString on save, so
      // a fractional distance round-trips when both run under the same culture. Non-numeric text
      // throws FormatException.
      _distance = Convert.ToSingle(currentNode.SelectSingleNode("distance").InnerText);
      _score = Convert.ToInt32(currentNode.SelectSingleNode("score").InnerText);
      XmlNode scenarioNode = currentNode.SelectSingleNode("scenario");
      // The type attribute must match one of the scenario class names below exactly; each branch
      // hands the same scenario node to that class's XML constructor. A new Scenario subclass
      // needs its own branch here, or loading its saves ends in the exception below.
      string scenarioType = scenarioNode.Attributes.GetNamedItem("type").InnerText;
      if (scenarioType.CompareTo("ScenarioBigRip") == 0)
      {
        _scenario = new ScenarioBigRip(scenarioNode);
      }
      else if (scenarioType.CompareTo("ScenarioCapitales") == 0)
      {
        _scenario = new ScenarioCapitales(scenarioNode);
      }
      else if (scenarioType.CompareTo("ScenarioMegalopolis") == 0)
      {
        _scenario = new ScenarioMegalopolis(scenarioNode);
      }
      else if (scenarioType.CompareTo("ScenarioSpeedDating") == 0)
      {
        _scenario = new ScenarioSpeedDating(scenarioNode);
      }
      else if (scenarioType.CompareTo("ScenarioTotale") == 0)
      {
        _scenario = new ScenarioTotale(scenarioNode);
      }
      else if (scenarioType.CompareTo("ScenarioTresorDeGuerre") == 0)
      {
        _scenario = new ScenarioTresorDeGuerre(scenarioNode);
      }
      else if (scenarioType.CompareTo("ScenarioCarthage5_1") == 0)
      {
        _scenario = new ScenarioCarthage5_1(scenarioNode);
      }
      else if (scenarioType.CompareTo("ScenarioCarthage5_2") == 0)
      {
        _scenario = new ScenarioCarthage5_2(scenarioNode);
      }
      else if (scenarioType.CompareTo("ScenarioCarthage5_3") == 0)
      {
        _scenario = new ScenarioCarthage5_3(scenarioNode);
      }
      else if (scenarioType.CompareTo("ScenarioCarthage5_4") == 0)
      {
        _scenario = new ScenarioCarthage5_4(scenarioNode);
      }
      else if (scenarioType.CompareTo("ScenarioEgypte4_1") == 0)
      {
        _scenario = new ScenarioEgypte4_1(scenarioNode);
      }
      else if (scenarioType.CompareTo("ScenarioEgypte4_2") == 0)
      {
        _scenario = new ScenarioEgypte4_2(scenarioNode);
      }
      else if (scenarioType.CompareTo("ScenarioEgypte4_3") == 0)
      {
        _scenario = new ScenarioEgypte4_3(scenarioNode);
      }
      else if (scenarioType.CompareTo("ScenarioEgypte4_4") == 0)
      {
        _scenario = new ScenarioEgypte4_4(scenarioNode);
      }
      else if (scenarioType.CompareTo("ScenarioGrece2_1") == 0)
      {
        _scenario = new ScenarioGrece2_1(scenarioNode);
      }
      else if (scenarioType.CompareTo("ScenarioGrece2_2") == 0)
      {
        _scenario = new ScenarioGrece2_2(scenarioNode);
      }
      else if (scenarioType.CompareTo("ScenarioGrece2_3") == 0)
      {
        _scenario = new ScenarioGrece2_3(scenarioNode);
      }
      else if (scenarioType.CompareTo("ScenarioGrece2_4") == 0)
      {
        _scenario = new ScenarioGrece2_4(scenarioNode);
      }
      else if (scenarioType.CompareTo("ScenarioPerse3_1") == 0)
      {
        _scenario = new ScenarioPerse3_1(scenarioNode);
      }
      else if (scenarioType.CompareTo("ScenarioPerse3_2") == 0)
      {
        _scenario = new ScenarioPerse3_2(scenarioNode);
      }
      else if (scenarioType.CompareTo("ScenarioPerse3_3") == 0)
      {
        _scenario = new ScenarioPerse3_3(scenarioNode);
      }
      else if (scenarioType.CompareTo("ScenarioPerse3_4") == 0)
      {
        _scenario = new ScenarioPerse3_4(scenarioNode);
      }
      else if (scenarioType.CompareTo("ScenarioRome1_1") == 0)
      {
        _scenario = new ScenarioRome1_1(scenarioNode);
      }
      else if (scenarioType.CompareTo("ScenarioRome1_2") == 0)
      {
        _scenario = new ScenarioRome1_2(scenarioNode);
      }
      else if (scenarioType.CompareTo("ScenarioRome1_3") == 0)
      {
        _scenario = new ScenarioRome1_3(scenarioNode);
      }
      else if (scenarioType.CompareTo("ScenarioRome1_4") == 0)
      {
        _scenario = new ScenarioRome1_4(scenarioNode);
      }
      else
      {
        // An unknown or misspelled type name stops loading entirely instead of leaving the
        // scenario null.
        throw new Exception("[saveManager] unknow scenario type for xml loading: " + scenarioType);
      }
    }

    public BoardRulesManager BRM
    {
      get { return _brm; }
    }

    public bool CameraSaved
    {
      get { return _cameraSaved; }
    }

    public float Distance
    {
      get { return _distance; }
    }

    public int Score
    {
      get { return _score; }
    }

    public Scenario Scenario
    {
      get { return _scenario; }
    }

    public void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode)
    {
      // Writes the board rules first, then the three scalar elements, then the scenario; each part
      // is given upperNode as parent, the level the reading constructor searches.
      _brm.StaticXMLConvert(baseDocument, upperNode);

      XmlElement cameraSavedElem = baseDocument.CreateElement("CameraSaved");
      // Written as '1' or '0' to match the text check in the reading constructor.
      cameraSavedElem.InnerText = _cameraSaved ? "1" : "0";
      upperNode.AppendChild(cameraSavedElem);

      XmlElement distanceElem = baseDocument.CreateElement("distance");
      distanceElem.InnerText = _distance.ToString();
      upperNode.AppendChild(distanceElem);

      XmlElement scoreElem = baseDocument.CreateElement("score");
      scoreElem.InnerText = _score.ToString();
      upperNode.AppendChild(scoreElem);

      _scenario.StaticXMLConvert(baseDocument, upperNode);
    }
  }
}
