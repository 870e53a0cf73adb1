#region using

using System.Collections.Generic;
using System.Xml;

using PRIREREN.Enums;
using PRIREREN.SubUnits;

#endregion

namespace PRIREREN.Scenarii
{
    /// <summary> 
    /// This class describes a tigger for a scenario, depending on the number of cities owned by a civilization
    /// </summary>
    public class OwnedMegalopolisNumberTrigger : ScenarioBoardTrigger, ISerializationViaXML
    {
        #region members

		/// <summary>
		/// The regions counted when the region check is enabled
		/// </summary>
		static List<int> african_regions_ ;

		/// <summary>
		/// Should only the cities within the african regions be counted?
		/// </summary>
		bool check_region_ ;
		
	    /// <summary>
		/// The civilization owning the cities
		/// </summary>
		CivilizationType _owner ;

		/// <summary>
		/// The number of cities needed by the civilization
		/// </summary>
		int _requiredCitiesNumber ;
		/// <summary>
		/// The required levef for cities owned by the civilization
		/// </summary>
		int _requiredLevel ;

        #endregion

        #region construction

        /// <summary>
		/// Default constructor
		/// </summary>
		/// <param name="owner">the civilization owning the cities</param>
		/// <param name="requiredCitiesNumber">the number of cities needed by the civilization</param>
		/// <param name="requiredLevel">the required level for cities owned by the civilization</param>
		/// <param name="persistant">Should the trigger check more than one time the success of the player?</param>
		/// <param name="dispensable">Is the trigger dispensable?</param>
		/// <param name="texts">The texts to be displayed should the trigger be fired</param>
		public OwnedMegalopolisNumberTrigger(CivilizationType owner, int requiredCitiesNumber, int requiredLevel, bool persistant, bool dispensable, List<Scenario.DialogDefinition> texts ) : base(persistant, dispensable, texts)
		{
			_owner = owner ;
			_requiredCitiesNumber = requiredCitiesNumber ;
			_requiredLevel = requiredLevel ;
		}

		/// <summary>
		/// Construct a trigger given its matching XML node
		/// </summary>
		/// <param name="currentNode">the XML node</param>
		public OwnedMegalopolisNumberTrigger( XmlNode currentNode ) : base( currentNode )
		{
			_owner = (CivilizationType)System.Convert.ToInt32(currentNode.Attributes.GetNamedItem("owner").InnerText);
			_requiredCitiesNumber = System.Convert.ToInt32(currentNode.Attributes.GetNamedItem("requiredCitiesNumber").InnerText);
			_requiredLevel= System.Convert.ToInt32(currentNode.Attributes.GetNamedItem("requiredLevel").InnerText);
		}

		/// <summary>
		/// Build the list of african regions
		/// </summary>
		static OwnedMegalopolisNumberTrigger()
		{
			// Fixed list of region ids used only when check_region_ is set.
			african_regions_ = new List<int> { 51, 58, 60, 65, 68, 66, 70, 76 } ;
		}

		/// <summary>
		/// Set whether only the cities within the african regions are counted
		/// </summary>
		/// <param name="val">true to count only the african regions</param>
		public void set_check_region(bool val)
		{
			// check_region_ is not saved to XML, so it must be set again after loading a trigger.
			check_region_ = val ;
		}

		/// <summary>
		/// Create the matching XML node from the content of the current trigger
		/// </summary>
		/// <param name="baseDocument">The XML tree</param>
		/// <param name="upperNode">the node in which the created node will be appended as a child</param>
		override public void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode)
		{
			// Create a new node named after the scenario type
			XmlNode node = baseDocument.CreateNode(XmlNodeType.Element, "scenarioTrigger", string.Empty);

			// Call the common creation routine shared by all scenarii triggers
			scenarioTriggerXMLCreation(baseDocument, node);

			// Specialized section
			//--------------------
			XmlAttribute owner = baseDocument.CreateAttribute("owner");
			owner.InnerText = ((int)_owner).ToString();
			node.Attributes.Append(owner);

			XmlAttribute requiredNumber = baseDocument.CreateAttribute("requiredCitiesNumber");
			requiredNumber.InnerText = _requiredCitiesNumber.ToString();
			node.Attributes.Append(requiredNumber);
			
			XmlAttribute requiredLevel = baseDocument.CreateAttribute("requiredLevel");
			requiredLevel.InnerText = _requiredLevel.ToString();
			node.Attributes.Append(requiredLevel);
			upperNode.AppendChild( node ); 	
		}
		#endregion

		#region methods

		/// <summary>
		/// Check for scenario goal validity
		/// </summary>
		/// <param name="boardRulesManager">board manager used to check the goal</param>
		/// <returns>true if the trigger is fired, false else</returns>
		override public bool CheckForBoardTriggerValidity(BoardRulesManager boardRulesManager) 
		{	
			// Record previous trigger state
			bool oldSuccess = _success ;
			int numCities = 0 ;
			// Regions are numbered from 1 to RegionCount inclusive.
			for (int i = 1; i <= MapInfo.Instance.RegionCount; ++i)
			{
				// The city level is read only when the region is owned by _owner and is a city
				// site, thanks to the short-circuit order.
				if ( ( boardRulesManager.BoardState.OwnerForRegion( i ) != null )
					&& ( boardRulesManager.BoardState.OwnerForRegion( i ).Civilization == _owner )
					&& ( MapInfo.Instance.IsCitySite( i ) ) 
					&& ( boardRulesManager.GetCityForRegion ( i ).Level >= _requiredLevel ))
				{
					if ( check_region_ )
					{
						if ( african_regions_.Contains( i ) )
						{
							numCities++ ;
						}
					}
					else
					{
						numCities++ ;
					}
				}
			}
			// A required number of 0 or less is met at once. Example: 3 owned cities of level 2 or
			// more with requiredCitiesNumber 3 and requiredLevel 2 fire.
			_success = (numCities >= _requiredCitiesNumber) || ( _success && _persistant ) ;

			// If the trigger has not been used before and is now
			if ( (! oldSuccess) && _success )
			{
				// The scenario goal has been accomplished
				return( true ) ;
			}

			return( false ) ;

		}




        #endregion
    }
}
