/*
 * Reads game configuration from XML text assets bundled as Unity resources and turns it into the
 * level-manager structs that drive spawning. processLevel is the main path: it loads a level file
 * and fills its reward settings, then for each mission and zone calls the static helpers that
 * parse crystals, enemies, items and spawn decorations, and goes one level down into subzones for
 * their enemy tables. Each helper maps an element's id attribute to a fixed slot in a fixed-size
 * array, so the id strings, the slot numbers and the array sizes must stay in step.
 * processSpawnDecoration reads a single enemy-style config from a separate decoration file. The
 * class keeps no parsed state of its own; every result goes back through out parameters, and
 * callers reach the object through a lazily created singleton.
 */
using UnityEngine;
using System;
using System.Runtime.Serialization.Formatters.Binary;

using System.Xml;
using System.Globalization;

public class CDataManager {
	private const uint BinaryFormatVersion = 1u;

	/// <summary>
	/// Holds the one shared instance; it stays null until instance() is first called.
	/// </summary>
	static CDataManager _dataManager;
	
	/// <summary>
	/// Has no access modifier, so it is private and instance() is the only way code outside the
	/// class can get an object.
	/// </summary>
	CDataManager(){
	
	}
	public static string profileLoad = "profileLoad";
	public static string profileSave = "profileLoad";
	public static string initFile = "initializationFile";
	/// <summary>
	/// Creates the object on the first call and returns that same object on every later call.
	/// </summary>
	public static CDataManager instance() {
		if (_dataManager==null) {
			_dataManager = new CDataManager ();
		
		}
		return _dataManager;
	}

	
	private void Awake()
	{
		
	}
	
	
		
	
	/// <summary>
	/// Builds a zone's or subzone's enemy table from its enemies/enemy children, with one slot per
	/// enemy kind, chosen by the id attribute. Kinds not listed in the XML keep a default-valued
	/// struct, so callers can tell a present kind from its parsed fields. If the same id appears
	/// twice, the later node overwrites every field the earlier one set.
	/// </summary>
	private static void _parseEnemy(out CLevelManager.STRENEMYCONFIG[] enemyConf, XmlNode node)
	{
		// 39 slots, indexes 0 through 38; the id branches below pick the slot.
		enemyConf = new CLevelManager.STRENEMYCONFIG[39];
		foreach(XmlNode enemyNode in node.SelectNodes("enemies/enemy"))
		{
		
			string s = enemyNode.Attributes.GetNamedItem("id").Value;
			// Starts one past the last slot. An id that matches no branch leaves it at 39, so the
			// shared writes after the chain index outside the 39-element array and throw
			// IndexOutOfRangeException, which ends the whole level parse.
			int iType =39;
			if(s.Equals("enemySkeleton"))
				iType = 0;
			else if(s.Equals("enemySkeleton2"))
			{
				iType = 1;
				// Each branch reads only the extra tags its kind uses. Zone kinds add
				// numberOfShots, timeBetweenBullets and shootingRadius, the kinds ending in 2 add
				// bulletAngle, and twister kinds read attackTime and twisterSpeed instead of shot
				// timing. If a required tag is missing, SelectSingleNode returns null and
				// InnerText throws NullReferenceException.
				enemyConf[iType].fBetweenShots = float.Parse(enemyNode.SelectSingleNode("timeBetweenShots").InnerText, CultureInfo.InvariantCulture);
			}
			else if(s.Equals("enemySkeletonZone"))
			{
				iType = 2;
				enemyConf[iType].fBetweenShots = float.Parse(enemyNode.SelectSingleNode("timeBetweenShots").InnerText, CultureInfo.InvariantCulture);
				enemyConf[iType].iNumberOfShoots = int.Parse(enemyNode.SelectSingleNode("numberOfShots").InnerText);
				enemyConf[iType].fBetweenBullets = float.Parse(enemyNode.SelectSingleNode("timeBetweenBullets").InnerText, CultureInfo.InvariantCulture);
				enemyConf[iType].fZoneShootingRadius = float.Parse(enemyNode.SelectSingleNode("shootingRadius").InnerText, CultureInfo.InvariantCulture);
			}

			else if(s.Equals("enemySkeletonZone2"))
			{
				iType = 3;
				enemyConf[iType].fBetweenShots = float.Parse(enemyNode.SelectSingleNode("timeBetweenShots").InnerText, CultureInfo.InvariantCulture);
				enemyConf[iType].iNumberOfShoots = int.Parse(enemyNode.SelectSingleNode("numberOfShots").InnerText);
				enemyConf[iType].fBetweenBullets = float.Parse(enemyNode.SelectSingleNode("timeBetweenBullets").InnerText, CultureInfo.InvariantCulture);
				enemyConf[iType].fBulletAngle = float.Parse(enemyNode.SelectSingleNode("bulletAngle").InnerText, CultureInfo.InvariantCulture);
				enemyConf[iType].fZoneShootingRadius = float.Parse(enemyNode.SelectSingleNode("shootingRadius").InnerText, CultureInfo.InvariantCulture);
			}


			else if(s.Equals("enemyZombie"))
				iType = 5;
			else if(s.Equals("enemyZombieTwister"))
			{
				iType = 6;
				enemyConf[iType].fBetweenBullets = float.Parse(enemyNode.SelectSingleNode("timeBetweenBullets").InnerText, CultureInfo.InvariantCulture);
				enemyConf[iType].fAttackTime = float.Parse(enemyNode.SelectSingleNode("attackTime").InnerText, CultureInfo.InvariantCulture);
				enemyConf[iType].fTwisterSpeed = float.Parse(enemyNode.SelectSingleNode("twisterSpeed").InnerText, CultureInfo.InvariantCulture);
			}

			else if(s.Equals("enemyBigBat"))
			{
				iType = 7;
				enemyConf[iType].fBetweenShots = float.Parse(enemyNode.SelectSingleNode("timeBetweenShots").InnerText, CultureInfo.InvariantCulture);
				enemyConf[iType].iNumberOfShoots = int.Parse(enemyNode.SelectSingleNode("numberOfShots").InnerText);
				enemyConf[iType].fBetweenBullets = float.Parse(enemyNode.SelectSingleNode("timeBetweenBullets").InnerText, CultureInfo.InvariantCulture);
			}
			else if(s.Equals("enemyBigBat2"))
			{
				iType = 8;
				enemyConf[iType].fBetweenShots = float.Parse(enemyNode.SelectSingleNode("timeBetweenShots").InnerText, CultureInfo.InvariantCulture);
				enemyConf[iType].iNumberOfShoots = int.Parse(enemyNode.SelectSingleNode("numberOfShots").InnerText);
				enemyConf[iType].fBetweenBullets = float.Parse(enemyNode.SelectSingleNode("timeBetweenBullets").InnerText, CultureInfo.InvariantCulture);
				enemyConf[iType].fBulletAngle = float.Parse(enemyNode.SelectSingleNode("bulletAngle").InnerText, CultureInfo.InvariantCulture);
			}

			else if(s.Equals("enemyMinidragonShooter"))
			{
				iType = 32;
				enemyConf[iType].fBetweenShots = float.Parse(enemyNode.SelectSingleNode("timeBetweenShots").InnerText, CultureInfo.InvariantCulture);
				enemyConf[iType].iNumberOfShoots = int.Parse(enemyNode.SelectSingleNode("numberOfShots").InnerText);
				enemyConf[iType].fBetweenBullets = float.Parse(enemyNode.SelectSingleNode("timeBetweenBullets").InnerText, CultureInfo.InvariantCulture);
			}
			else if(s.Equals("enemyMinidragonShooter2"))
			{
				iType = 33;
				enemyConf[iType].fBetweenShots = float.Parse(enemyNode.SelectSingleNode("timeBetweenShots").InnerText, CultureInfo.InvariantCulture);
				enemyConf[iType].iNumberOfShoots = int.Parse(enemyNode.SelectSingleNode("numberOfShots").InnerText);
				enemyConf[iType].fBetweenBullets = float.Parse(enemyNode.SelectSingleNode("timeBetweenBullets").InnerText, CultureInfo.InvariantCulture);
				enemyConf[iType].fBulletAngle = float.Parse(enemyNode.SelectSingleNode("bulletAngle").InnerText, CultureInfo.InvariantCulture);
			}

			else if(s.Equals("enemyGhostShooter"))
			{
				iType = 11;
				enemyConf[iType].fBetweenShots = float.Parse(enemyNode.SelectSingleNode("timeBetweenShots").InnerText, CultureInfo.InvariantCulture);
				enemyConf[iType].iNumberOfShoots = int.Parse(enemyNode.SelectSingleNode("numberOfShots").InnerText);
				enemyConf[iType].fBetweenBullets = float.Parse(enemyNode.SelectSingleNode("timeBetweenBullets").InnerText, CultureInfo.InvariantCulture);
			}
			else if(s.Equals("enemyGhostShooter2"))
			{
				iType = 12;
				enemyConf[iType].fBetweenShots = float.Parse(enemyNode.SelectSingleNode("timeBetweenShots").InnerText, CultureInfo.InvariantCulture);
				enemyConf[iType].iNumberOfShoots = int.Parse(enemyNode.SelectSingleNode("numberOfShots").InnerText);
				enemyConf[iType].fBetweenBullets = float.Parse(enemyNode.SelectSingleNode("timeBetweenBullets").InnerText, CultureInfo.InvariantCulture);
				enemyConf[iType].fBulletAngle = float.Parse(enemyNode.SelectSingleNode("bulletAngle").InnerText, CultureInfo.InvariantCulture);
			}

			else if(s.Equals("enemyTrollShooter"))
			{
				iType = 17;
				enemyConf[iType].fBetweenShots = float.Parse(enemyNode.SelectSingleNode("timeBetweenShots").InnerText, CultureInfo.InvariantCulture);
			}
			
			else if(s.Equals("enemyTrollZone"))
			{
				iType = 18;
				enemyConf[iType].fBetweenShots = float.Parse(enemyNode.SelectSingleNode("timeBetweenShots").InnerText, CultureInfo.InvariantCulture);
				enemyConf[iType].iNumberOfShoots = int.Parse(enemyNode.SelectSingleNode("numberOfShots").InnerText);
				enemyConf[iType].fBetweenBullets = float.Parse(enemyNode.SelectSingleNode("timeBetweenBullets").InnerText, CultureInfo.InvariantCulture);
				enemyConf[iType].fZoneShootingRadius = float.Parse(enemyNode.SelectSingleNode("shootingRadius").InnerText, CultureInfo.InvariantCulture);
			}

			else if(s.Equals("enemyTrollZone2"))
			{
				iType = 19;
				enemyConf[iType].fBetweenShots = float.Parse(enemyNode.SelectSingleNode("timeBetweenShots").InnerText, CultureInfo.InvariantCulture);
				enemyConf[iType].iNumberOfShoots = int.Parse(enemyNode.SelectSingleNode("numberOfShots").InnerText);
				enemyConf[iType].fBetweenBullets = float.Parse(enemyNode.SelectSingleNode("timeBetweenBullets").InnerText, CultureInfo.InvariantCulture);
				enemyConf[iType].fBulletAngle = float.Parse(enemyNode.SelectSingleNode("bulletAngle").InnerText, CultureInfo.InvariantCulture);
				enemyConf[iType].fZoneShootingRadius = float.Parse(enemyNode.SelectSingleNode("shootingRadius").InnerText, CultureInfo.InvariantCulture);
			}


			else if(s.Equals("enemyVampireZombieZone"))
			{
				iType = 29;
				enemyConf[iType].fBetweenShots = float.Parse(enemyNode.SelectSingleNode("timeBetweenShots").InnerText, CultureInfo.InvariantCulture);
				enemyConf[iType].iNumberOfShoots = int.Parse(enemyNode.SelectSingleNode("numberOfShots").InnerText);
				enemyConf[iType].fBetweenBullets = float.Parse(enemyNode.SelectSingleNode("timeBetweenBullets").InnerText, CultureInfo.InvariantCulture);
				enemyConf[iType].fZoneShootingRadius = float.Parse(enemyNode.SelectSingleNode("shootingRadius").InnerText, CultureInfo.InvariantCulture);
			}
			
			else if(s.Equals("enemyVampireZombieZone2"))
			{
				iType = 30;
				enemyConf[iType].fBetweenShots = float.Parse(enemyNode.SelectSingleNode("timeBetweenShots").InnerText, CultureInfo.InvariantCulture);
				enemyConf[iType].iNumberOfShoots = int.Parse(enemyNode.SelectSingleNode("numberOfShots").InnerText);
				enemyConf[iType].fBetweenBullets = float.Parse(enemyNode.SelectSingleNode("timeBetweenBullets").InnerText, CultureInfo.InvariantCulture);
				enemyConf[iType].fBulletAngle = float.Parse(enemyNode.SelectSingleNode("bulletAngle").InnerText, CultureInfo.InvariantCulture);
				enemyConf[iType].fZoneShootingRadius = float.Parse(enemyNode.SelectSingleNode("shootingRadius").InnerText, CultureInfo.InvariantCulture);
			}
			
			else if(s.Equals("enemyFatZombie"))
				iType = 13;
			else if(s.Equals("enemyFatZombie2"))
				iType = 14;
			else if(s.Equals("enemyFatRollingZombie"))
				iType = 15;
			else if(s.Equals("enemyGravekeeper"))
				iType = 9;
			else if(s.Equals("enemyGhost"))
				iType = 10;
			else if(s.Equals("enemyTroll"))
				iType = 16;
			else if(s.Equals("enemyGoblin"))
				iType = 20;
			else if(s.Equals("enemyGoblinTwister"))
			{
				iType = 21;
				enemyConf[iType].fBetweenBullets = float.Parse(enemyNode.SelectSingleNode("timeBetweenBullets").InnerText, CultureInfo.InvariantCulture);
				enemyConf[iType].fAttackTime = float.Parse(enemyNode.SelectSingleNode("attackTime").InnerText, CultureInfo.InvariantCulture);
				enemyConf[iType].fTwisterSpeed = float.Parse(enemyNode.SelectSingleNode("twisterSpeed").InnerText, CultureInfo.InvariantCulture);
			}
			else if(s.Equals("enemySpider"))
				iType = 22;
			else if(s.Equals("enemyBigTroll"))
				iType = 23;
			else if(s.Equals("enemyServant"))
				iType = 26;
			else if(s.Equals("enemyServantTwister"))
			{
				iType = 27;
				enemyConf[iType].fBetweenBullets = float.Parse(enemyNode.SelectSingleNode("timeBetweenBullets").InnerText, CultureInfo.InvariantCulture);
				enemyConf[iType].fAttackTime = float.Parse(enemyNode.SelectSingleNode("attackTime").InnerText, CultureInfo.InvariantCulture);
				enemyConf[iType].fTwisterSpeed = float.Parse(enemyNode.SelectSingleNode("twisterSpeed").InnerText, CultureInfo.InvariantCulture);
			}
			else if(s.Equals("enemyVampireZombie"))
				iType = 28;
			
			else if(s.Equals("enemyMinidragon"))
				iType = 31;
			else if(s.Equals("enemyMinidragonFlame"))
				iType = 34;
			else if(s.Equals("enemyArmor"))
				iType = 35;
			
			else if(s.Equals("enemyGnome"))
				iType = 24;
			else if(s.Equals("enemyGnomeWanderer"))
				iType = 25;

			else if(s.Equals("enemyJoker"))
			{
				iType = 36;
				enemyConf[iType].fBetweenShots = float.Parse(enemyNode.SelectSingleNode("timeBetweenShots").InnerText, CultureInfo.InvariantCulture);
			}
			
			else if(s.Equals("enemyJokerTwister"))
			{
				iType = 37;
				enemyConf[iType].fBetweenBullets = float.Parse(enemyNode.SelectSingleNode("timeBetweenBullets").InnerText, CultureInfo.InvariantCulture);
				enemyConf[iType].fAttackTime = float.Parse(enemyNode.SelectSingleNode("attackTime").InnerText, CultureInfo.InvariantCulture);
				enemyConf[iType].fTwisterSpeed = float.Parse(enemyNode.SelectSingleNode("twisterSpeed").InnerText, CultureInfo.InvariantCulture);
			}
			else if(s.Equals("enemyMiniSpider"))
				iType = 38;
		
			// Reads the tags that every enemy must have, whatever its kind. Integers go through
			// Convert.ToInt32, which uses the current culture. Floats use InvariantCulture, so
			// "2.5" reads as 2.5 on any device locale.
			enemyConf[iType].inumStart = System.Convert.ToInt32(enemyNode.SelectSingleNode("numStart").InnerText);
			// The counter and wait values are not read from the file; they always start at zero.
			enemyConf[iType].iNumEnemies =0;
			enemyConf[iType].fWait =0.0f;
			enemyConf[iType].fStartTime = float.Parse(enemyNode.SelectSingleNode("startTime").InnerText, CultureInfo.InvariantCulture);
			// Tag names must match the XML exactly, including the maxeEnemies spelling, or the
			// lookup returns null and throws.
			enemyConf[iType].fMaxA = float.Parse(enemyNode.SelectSingleNode("maxeEnemiesA").InnerText, CultureInfo.InvariantCulture);
			enemyConf[iType].fMaxB = float.Parse(enemyNode.SelectSingleNode("maxeEnemiesB").InnerText, CultureInfo.InvariantCulture);
			enemyConf[iType].fMaxC = float.Parse(enemyNode.SelectSingleNode("maxeEnemiesC").InnerText, CultureInfo.InvariantCulture);
			enemyConf[iType].fRespawnTimeA = float.Parse(enemyNode.SelectSingleNode("respawnEnemiesA").InnerText, CultureInfo.InvariantCulture);
			enemyConf[iType].fRespawnTimeB = float.Parse(enemyNode.SelectSingleNode("respawnEnemiesB").InnerText, CultureInfo.InvariantCulture);
			enemyConf[iType].fRespawnTimeC = float.Parse(enemyNode.SelectSingleNode("respawnEnemiesC").InnerText, CultureInfo.InvariantCulture);
			enemyConf[iType].iLife = System.Convert.ToInt32(enemyNode.SelectSingleNode("life").InnerText);
			enemyConf[iType].iDamage = System.Convert.ToInt32(enemyNode.SelectSingleNode("damage").InnerText);
			enemyConf[iType].fRotationSpeed = float.Parse(enemyNode.SelectSingleNode("rotationSpeed").InnerText, CultureInfo.InvariantCulture);
			enemyConf[iType].fBetweenAttackTime =float.Parse(enemyNode.SelectSingleNode("betweenAttackTime").InnerText, CultureInfo.InvariantCulture);
			
			enemyConf[iType].fCriticalDamageMin = float.Parse(enemyNode.SelectSingleNode("criticalDamageMin").InnerText, CultureInfo.InvariantCulture);
			enemyConf[iType].fCriticalDamageMax =float.Parse(enemyNode.SelectSingleNode("criticalDamageMax").InnerText, CultureInfo.InvariantCulture);
			enemyConf[iType].fCriticalChance =float.Parse(enemyNode.SelectSingleNode("criticalChance").InnerText, CultureInfo.InvariantCulture);
			enemyConf[iType].fScaleIndex =float.Parse(enemyNode.SelectSingleNode("scaleIndex").InnerText, CultureInfo.InvariantCulture);
			enemyConf[iType].fScaleIndexB =float.Parse(enemyNode.SelectSingleNode("scaleIndexB").InnerText, CultureInfo.InvariantCulture);

			// Stores the XmlNode itself rather than copying its contents, so the whole XmlDocument
			// stays reachable for as long as this config is. It is null when the enemy has no
			// behavior element.
			enemyConf[iType].behaviorNode = enemyNode.SelectSingleNode("behavior");
			// The XML type attribute counts from 1 and the enum from 0, so type="1" gives enum
			// value 0 and type="3" gives 2. There is no range check, so any number is cast through
			// unchanged. When the respawnType element is absent, the enemy defaults to INZONE.
			if(enemyNode.SelectSingleNode("respawnType")!=null)
				enemyConf[iType].respawnType = (CBehaviorFactory.RESPAWN_TYPE)( System.Convert.ToInt32(enemyNode.SelectSingleNode("respawnType").Attributes.GetNamedItem("type").Value) -1);
			else
				enemyConf[iType].respawnType = CBehaviorFactory.RESPAWN_TYPE.INZONE;
		}
	}


	/// <summary>
	/// Fills one decoration struct from a single spawnDecoration element: wave timing and counts
	/// read directly from the element, plus one enemy config and its kind from _parseEnemySpawn.
	/// </summary>
	private static void _parseSpawnDecoration(out CLevelManager.STRDECORATIONCONFIG decorConf, XmlNode node)
	{
		decorConf = new CLevelManager.STRDECORATIONCONFIG();
		string id = node.Attributes.GetNamedItem("id").Value;
		// Only the id "egg" sets decorationType explicitly; any other id leaves the value the new
		// struct was created with.
		if(id.Equals("egg"))
			decorConf.decorationType  = 0;
		
		
	
		// All four tags are required on the decoration element itself, not on its enemy children.
		decorConf.timeBetweenWaves = float.Parse(node.SelectSingleNode("timeBetweenWaves").InnerText, CultureInfo.InvariantCulture);
		decorConf.cadenceNpc = float.Parse(node.SelectSingleNode("cadenceNpc").InnerText, CultureInfo.InvariantCulture);
		decorConf.numNpcs = System.Convert.ToInt32(node.SelectSingleNode("numNpcs").InnerText);
		decorConf.numWaves = System.Convert.ToInt32(node.SelectSingleNode("numWaves").InnerText);
		
		// Passes the decoration node, so _parseEnemySpawn searches that node's enemies/enemy
		// children; the returned kind index is stored next to the config.
		decorConf.enemyType = _parseEnemySpawn(out decorConf.enemyData, node);

	}



	/// <summary>
	/// Works like _parseEnemy, but writes every enemies/enemy child into the same single struct
	/// instead of an array. Each node overwrites the common fields, so the last node wins for
	/// those. A type-specific field set by an earlier node survives if a later node's kind does not
	/// set it. Because nothing is indexed by kind, an unknown id does not throw here: it keeps the
	/// previous kind index, or 39 if it comes first.
	/// </summary>
	private static int _parseEnemySpawn(out CLevelManager.STRENEMYCONFIG enemyConf, XmlNode node)
	{
		enemyConf = new CLevelManager.STRENEMYCONFIG();
		
		// Is returned as-is when there are no enemy children, together with an all-default struct;
		// 39 is one past the last kind slot used by _parseEnemy.
		int iType=39;
		foreach(XmlNode enemyNode in node.SelectNodes("enemies/enemy"))
		{
		
			string s = enemyNode.Attributes.GetNamedItem("id").Value;
			// Logs each enemy id to the Unity console on every parse.
			Debug.Log(s+ " ENEYTYPE");
			if(s.Equals("enemySkeleton"))
				iType = 0;
			else if(s.Equals("enemySkeleton2"))
			{
				iType = 1;
				enemyConf.fBetweenShots = float.Parse(enemyNode.SelectSingleNode("timeBetweenShots").InnerText, CultureInfo.InvariantCulture);
			}
			else if(s.Equals("enemySkeletonZone"))
			{
				iType = 2;
				enemyConf.fBetweenShots = float.Parse(enemyNode.SelectSingleNode("timeBetweenShots").InnerText, CultureInfo.InvariantCulture);
				enemyConf.iNumberOfShoots = int.Parse(enemyNode.SelectSingleNode("numberOfShots").InnerText);
				enemyConf.fBetweenBullets = float.Parse(enemyNode.SelectSingleNode("timeBetweenBullets").InnerText, CultureInfo.InvariantCulture);
				enemyConf.fZoneShootingRadius = float.Parse(enemyNode.SelectSingleNode("shootingRadius").InnerText, CultureInfo.InvariantCulture);
			}
			
			else if(s.Equals("enemySkeletonZone2"))
			{
				iType = 3;
				enemyConf.fBetweenShots = float.Parse(enemyNode.SelectSingleNode("timeBetweenShots").InnerText, CultureInfo.InvariantCulture);
				enemyConf.iNumberOfShoots = int.Parse(enemyNode.SelectSingleNode("numberOfShots").InnerText);
				enemyConf.fBetweenBullets = float.Parse(enemyNode.SelectSingleNode("timeBetweenBullets").InnerText, CultureInfo.InvariantCulture);
				enemyConf.fBulletAngle = float.Parse(enemyNode.SelectSingleNode("bulletAngle").InnerText, CultureInfo.InvariantCulture);
				enemyConf.fZoneShootingRadius = float.Parse(enemyNode.SelectSingleNode("shootingRadius").InnerText, CultureInfo.InvariantCulture);
			}
			
			
			else if(s.Equals("enemyZombie"))
				iType = 5;
		
			else if(s.Equals("enemyZombieTwister"))
			{
				iType = 6;
				enemyConf.fBetweenBullets = float.Parse(enemyNode.SelectSingleNode("timeBetweenBullets").InnerText, CultureInfo.InvariantCulture);
				enemyConf.fAttackTime = float.Parse(enemyNode.SelectSingleNode("attackTime").InnerText, CultureInfo.InvariantCulture);
				enemyConf.fTwisterSpeed = float.Parse(enemyNode.SelectSingleNode("twisterSpeed").InnerText, CultureInfo.InvariantCulture);
			}

			else if(s.Equals("enemyBigBat"))
			{
				iType = 7;
				enemyConf.fBetweenShots = float.Parse(enemyNode.SelectSingleNode("timeBetweenShots").InnerText, CultureInfo.InvariantCulture);
				enemyConf.iNumberOfShoots = int.Parse(enemyNode.SelectSingleNode("numberOfShots").InnerText);
				enemyConf.fBetweenBullets = float.Parse(enemyNode.SelectSingleNode("timeBetweenBullets").InnerText, CultureInfo.InvariantCulture);
			}
			else if(s.Equals("enemyBigBat2"))
			{
				iType = 8;
				enemyConf.fBetweenShots = float.Parse(enemyNode.SelectSingleNode("timeBetweenShots").InnerText, CultureInfo.InvariantCulture);
				enemyConf.iNumberOfShoots = int.Parse(enemyNode.SelectSingleNode("numberOfShots").InnerText);
				enemyConf.fBetweenBullets = float.Parse(enemyNode.SelectSingleNode("timeBetweenBullets").InnerText, CultureInfo.InvariantCulture);
				enemyConf.fBulletAngle = float.Parse(enemyNode.SelectSingleNode("bulletAngle").InnerText, CultureInfo.InvariantCulture);
			}

			
			else if(s.Equals("enemyMinidragonShooter"))
			{
				iType = 32;
				enemyConf.fBetweenShots = float.Parse(enemyNode.SelectSingleNode("timeBetweenShots").InnerText, CultureInfo.InvariantCulture);
				enemyConf.iNumberOfShoots = int.Parse(enemyNode.SelectSingleNode("numberOfShots").InnerText);
				enemyConf.fBetweenBullets = float.Parse(enemyNode.SelectSingleNode("timeBetweenBullets").InnerText, CultureInfo.InvariantCulture);
			}
			else if(s.Equals("enemyMinidragonShooter2"))
			{
				iType = 33;
				enemyConf.fBetweenShots = float.Parse(enemyNode.SelectSingleNode("timeBetweenShots").InnerText, CultureInfo.InvariantCulture);
				enemyConf.iNumberOfShoots = int.Parse(enemyNode.SelectSingleNode("numberOfShots").InnerText);
				enemyConf.fBetweenBullets = float.Parse(enemyNode.SelectSingleNode("timeBetweenBullets").InnerText, CultureInfo.InvariantCulture);
				enemyConf.fBulletAngle = float.Parse(enemyNode.SelectSingleNode("bulletAngle").InnerText, CultureInfo.InvariantCulture);
			}

			else if(s.Equals("enemyGhostShooter"))
			{
				iType = 11;
				enemyConf.fBetweenShots = float.Parse(enemyNode.SelectSingleNode("timeBetweenShots").InnerText, CultureInfo.InvariantCulture);
				enemyConf.iNumberOfShoots = int.Parse(enemyNode.SelectSingleNode("numberOfShots").InnerText);
				enemyConf.fBetweenBullets = float.Parse(enemyNode.SelectSingleNode("timeBetweenBullets").InnerText, CultureInfo.InvariantCulture);
			}
			else if(s.Equals("enemyGhostShooter2"))
			{
				iType = 12;
				enemyConf.fBetweenShots = float.Parse(enemyNode.SelectSingleNode("timeBetweenShots").InnerText, CultureInfo.InvariantCulture);
				enemyConf.iNumberOfShoots = int.Parse(enemyNode.SelectSingleNode("numberOfShots").InnerText);
				enemyConf.fBetweenBullets = float.Parse(enemyNode.SelectSingleNode("timeBetweenBullets").InnerText, CultureInfo.InvariantCulture);
				enemyConf.fBulletAngle = float.Parse(enemyNode.SelectSingleNode("bulletAngle").InnerText, CultureInfo.InvariantCulture);
			}

			else if(s.Equals("enemyTrollShooter"))
			{
				iType = 17;
				enemyConf.fBetweenShots = float.Parse(enemyNode.SelectSingleNode("timeBetweenShots").InnerText, CultureInfo.InvariantCulture);
			}
		
			else if(s.Equals("enemyTrollZone"))
			{
				iType = 18;
				enemyConf.fBetweenShots = float.Parse(enemyNode.SelectSingleNode("timeBetweenShots").InnerText, CultureInfo.InvariantCulture);
				enemyConf.iNumberOfShoots = int.Parse(enemyNode.SelectSingleNode("numberOfShots").InnerText);
				enemyConf.fBetweenBullets = float.Parse(enemyNode.SelectSingleNode("timeBetweenBullets").InnerText, CultureInfo.InvariantCulture);
				enemyConf.fZoneShootingRadius = float.Parse(enemyNode.SelectSingleNode("shootingRadius").InnerText, CultureInfo.InvariantCulture);
			}

			else if(s.Equals("enemyTrollZone2"))
			{
				iType = 19;
				enemyConf.fBetweenShots = float.Parse(enemyNode.SelectSingleNode("timeBetweenShots").InnerText, CultureInfo.InvariantCulture);
				enemyConf.iNumberOfShoots = int.Parse(enemyNode.SelectSingleNode("numberOfShots").InnerText);
				enemyConf.fBetweenBullets = float.Parse(enemyNode.SelectSingleNode("timeBetweenBullets").InnerText, CultureInfo.InvariantCulture);
				enemyConf.fBulletAngle = float.Parse(enemyNode.SelectSingleNode("bulletAngle").InnerText, CultureInfo.InvariantCulture);
				enemyConf.fZoneShootingRadius = float.Parse(enemyNode.SelectSingleNode("shootingRadius").InnerText, CultureInfo.InvariantCulture);
			}


			else if(s.Equals("enemyVampireZombieZone"))
			{
				iType = 29;
				enemyConf.fBetweenShots = float.Parse(enemyNode.SelectSingleNode("timeBetweenShots").InnerText, CultureInfo.InvariantCulture);
				enemyConf.iNumberOfShoots = int.Parse(enemyNode.SelectSingleNode("numberOfShots").InnerText);
				enemyConf.fBetweenBullets = float.Parse(enemyNode.SelectSingleNode("timeBetweenBullets").InnerText, CultureInfo.InvariantCulture);
				enemyConf.fZoneShootingRadius = float.Parse(enemyNode.SelectSingleNode("shootingRadius").InnerText, CultureInfo.InvariantCulture);
			}
			
			else if(s.Equals("enemyVampireZombieZone2"))
			{
				iType = 30;
				enemyConf.fBetweenShots = float.Parse(enemyNode.SelectSingleNode("timeBetweenShots").InnerText, CultureInfo.InvariantCulture);
				enemyConf.iNumberOfShoots = int.Parse(enemyNode.SelectSingleNode("numberOfShots").InnerText);
				enemyConf.fBetweenBullets = float.Parse(enemyNode.SelectSingleNode("timeBetweenBullets").InnerText, CultureInfo.InvariantCulture);
				enemyConf.fBulletAngle = float.Parse(enemyNode.SelectSingleNode("bulletAngle").InnerText, CultureInfo.InvariantCulture);
				enemyConf.fZoneShootingRadius = float.Parse(enemyNode.SelectSingleNode("shootingRadius").InnerText, CultureInfo.InvariantCulture);
			}
			
			else if(s.Equals("enemyFatZombie"))
			iType = 13;
			
				else if(s.Equals("enemyFatZombie2"))
			iType = 14;
			
				else if(s.Equals("enemyFatRollingZombie"))
			iType = 15;

			else if(s.Equals("enemyGravekeeper"))
			iType = 9;
		
			else if(s.Equals("enemyGhost"))
				iType = 10;

			
			else if(s.Equals("enemyTroll"))
				iType = 16;

			
			else if(s.Equals("enemyGoblin"))
				iType = 20;
			
			else if(s.Equals("enemyGoblinTwister"))
			{
				iType = 21;
				enemyConf.fBetweenBullets = float.Parse(enemyNode.SelectSingleNode("timeBetweenBullets").InnerText, CultureInfo.InvariantCulture);
				enemyConf.fAttackTime = float.Parse(enemyNode.SelectSingleNode("attackTime").InnerText, CultureInfo.InvariantCulture);
				enemyConf.fTwisterSpeed = float.Parse(enemyNode.SelectSingleNode("twisterSpeed").InnerText, CultureInfo.InvariantCulture);
			}
			else if(s.Equals("enemySpider"))
				iType = 22;
			else if(s.Equals("enemyBigTroll"))
				iType = 23;
			else if(s.Equals("enemyServant"))
				iType = 26;
			else if(s.Equals("enemyServantTwister"))
			{
				iType = 27;
				enemyConf.fBetweenBullets = float.Parse(enemyNode.SelectSingleNode("timeBetweenBullets").InnerText, CultureInfo.InvariantCulture);
				enemyConf.fAttackTime = float.Parse(enemyNode.SelectSingleNode("attackTime").InnerText, CultureInfo.InvariantCulture);
				enemyConf.fTwisterSpeed = float.Parse(enemyNode.SelectSingleNode("twisterSpeed").InnerText, CultureInfo.InvariantCulture);
			}
			else if(s.Equals("enemyVampireZombie"))
			iType = 28;
			
			else if(s.Equals("enemyMinidragon"))
			iType = 31;
			else if(s.Equals("enemyMinidragonFlame"))
			iType = 34;
			else if(s.Equals("enemyArmor"))
			iType = 35;

			else if(s.Equals("enemyGnome"))
				iType = 24;
			else if(s.Equals("enemyGnomeWanderer"))
				iType = 25;
			else if(s.Equals("enemyJoker"))
			{
				iType = 36;
				enemyConf.fBetweenShots = float.Parse(enemyNode.SelectSingleNode("timeBetweenShots").InnerText, CultureInfo.InvariantCulture);
			}
			
			else if(s.Equals("enemyJokerTwister"))
			{
				iType = 37;
				enemyConf.fBetweenBullets = float.Parse(enemyNode.SelectSingleNode("timeBetweenBullets").InnerText, CultureInfo.InvariantCulture);
				enemyConf.fAttackTime = float.Parse(enemyNode.SelectSingleNode("attackTime").InnerText, CultureInfo.InvariantCulture);
				enemyConf.fTwisterSpeed = float.Parse(enemyNode.SelectSingleNode("twisterSpeed").InnerText, CultureInfo.InvariantCulture);
			}
			else if(s.Equals("enemyMiniSpider"))
				iType = 38;
			
			// The same required common tags as in _parseEnemy, with the same culture rules and
			// null-lookup failures.
			enemyConf.inumStart = System.Convert.ToInt32(enemyNode.SelectSingleNode("numStart").InnerText);
			enemyConf.iNumEnemies =0;
			enemyConf.fWait =0.0f;
			enemyConf.fStartTime = float.Parse(enemyNode.SelectSingleNode("startTime").InnerText, CultureInfo.InvariantCulture);
			enemyConf.fMaxA = float.Parse(enemyNode.SelectSingleNode("maxeEnemiesA").InnerText, CultureInfo.InvariantCulture);
			enemyConf.fMaxB = float.Parse(enemyNode.SelectSingleNode("maxeEnemiesB").InnerText, CultureInfo.InvariantCulture);
			enemyConf.fMaxC = float.Parse(enemyNode.SelectSingleNode("maxeEnemiesC").InnerText, CultureInfo.InvariantCulture);
			enemyConf.fRespawnTimeA = float.Parse(enemyNode.SelectSingleNode("respawnEnemiesA").InnerText, CultureInfo.InvariantCulture);
			enemyConf.fRespawnTimeB = float.Parse(enemyNode.SelectSingleNode("respawnEnemiesB").InnerText, CultureInfo.InvariantCulture);
			enemyConf.fRespawnTimeC = float.Parse(enemyNode.SelectSingleNode("respawnEnemiesC").InnerText, CultureInfo.InvariantCulture);
			enemyConf.iLife = System.Convert.ToInt32(enemyNode.SelectSingleNode("life").InnerText);
			// Logs the parsed life value of each enemy node.
			Debug.Log("PARSE "+enemyConf.iLife);
			enemyConf.iDamage = System.Convert.ToInt32(enemyNode.SelectSingleNode("damage").InnerText);
			enemyConf.fRotationSpeed = float.Parse(enemyNode.SelectSingleNode("rotationSpeed").InnerText, CultureInfo.InvariantCulture);
			enemyConf.fBetweenAttackTime =float.Parse(enemyNode.SelectSingleNode("betweenAttackTime").InnerText, CultureInfo.InvariantCulture);

			enemyConf.fCriticalDamageMin = float.Parse(enemyNode.SelectSingleNode("criticalDamageMin").InnerText, CultureInfo.InvariantCulture);
			enemyConf.fCriticalDamageMax =float.Parse(enemyNode.SelectSingleNode("criticalDamageMax").InnerText, CultureInfo.InvariantCulture);
			enemyConf.fCriticalChance =float.Parse(enemyNode.SelectSingleNode("criticalChance").InnerText, CultureInfo.InvariantCulture);
			enemyConf.fScaleIndex =float.Parse(enemyNode.SelectSingleNode("scaleIndex").InnerText, CultureInfo.InvariantCulture);
			enemyConf.fScaleIndexB =float.Parse(enemyNode.SelectSingleNode("scaleIndexB").InnerText, CultureInfo.InvariantCulture);

			// Keeps a reference to the live behavior node, which is null when the element is
			// absent.
			enemyConf.behaviorNode = enemyNode.SelectSingleNode("behavior");
			if(enemyNode.SelectSingleNode("respawnType")!=null)
				enemyConf.respawnType = (CBehaviorFactory.RESPAWN_TYPE)( System.Convert.ToInt32(enemyNode.SelectSingleNode("respawnType").Attributes.GetNamedItem("type").Value) -1);
			else
				enemyConf.respawnType = CBehaviorFactory.RESPAWN_TYPE.INZONE;
		}

		// The kind index of the last enemy node processed, not of the first.
		return iType;
	}


	/// <summary>
	/// Builds a zone's item table of 52 slots and, in the same pass, flags which weapons (41
	/// entries) and shields (3 entries) the zone provides. Weapon flags are indexed by casting
	/// CBullet.BULLET_TYPE values, so every value used here must be below 41 or the write throws.
	/// Fresh arrays are allocated on every call; processLevel merges them across zones.
	/// </summary>
	private static void _parseItem(out CLevelManager.STRITEMCONFIG[] itemConf, XmlNode node, out bool[] bWeaponsEnabled, out bool[] bShieldsEnabled)
	{
		// Item slot numbers follow their own numbering, independent of the weapon flag indexes set
		// below.
		itemConf = new CLevelManager.STRITEMCONFIG[52];
		bWeaponsEnabled = new bool[41];
		bShieldsEnabled = new bool[3];
		// Weapon flag 0 is set on every call, even for a zone with no items, so it is always
		// present in the merged result.
		bWeaponsEnabled[0] = true;
		foreach(XmlNode itemNode in node.SelectNodes("items/item"))
		{
			
			string s = itemNode.Attributes.GetNamedItem("id").Value;
			// Starts one past the last slot. An unknown id leaves it at 52 and the shared writes
			// below throw IndexOutOfRangeException. itemTorch and itemRune instead hit continue
			// and are skipped before any read or write.
			int iType = 52;
			
			if(s.Equals("itemPotion"))
				iType = 0;
			else if(s.Equals("itemDeath"))
				iType = 1;
			else if(s.Equals("itemGrowUp"))
				iType = 2;
			else if(s.Equals("itemGrowDown"))
				iType = 3;
			
			else if(s.Equals("itemHourglass"))
				iType = 4;
			
			else if(s.Equals("itemHourglass2"))
				iType = 5;
			else if(s.Equals("itemBulletTime"))
				iType = 51;
		
			else if(s.Equals("itemKiller"))
				iType = 6;
			
			else if(s.Equals("itemOption1"))
				iType = 45;
			else if(s.Equals("itemOption2"))
				iType = 46;
			else if(s.Equals("itemOption3"))
				iType = 47;
			else if(s.Equals("itemSacredDragon"))
				iType = 48;
			
			else if(s.Equals("itemFlute"))
				iType = 7;
			
			else if(s.Equals("itemRuneIce"))
				iType = 14;
			
			else if(s.Equals("itemRuneFire"))
				iType = 15;
			
			else if(s.Equals("itemHeart"))
				iType = 8;
			
			else if(s.Equals("itemHeart2"))
				iType = 43;
			
			else if(s.Equals("itemSpeed"))
				iType = 9;
			
			else if(s.Equals("itemSkeleton"))
				iType = 10;
			
			else if(s.Equals("itemJump"))
				iType = 11;
			
			else if(s.Equals("itemDoubleJump"))
				iType = 12;
			
			else if(s.Equals("itemOdin"))
				iType = 16;
			
			else if(s.Equals("itemShoot1"))
			{
				// A weapon item sets two separate things: its weapon flag at the enum index and
				// its item slot. For example, itemShoot1 goes to item slot 17 and to the flag at
				// TYPE_SHOOT1.
				bWeaponsEnabled[(int)CBullet.BULLET_TYPE.TYPE_SHOOT1] = true;
				iType = 17;
			}
			else if(s.Equals("itemShoot2"))
			{
				bWeaponsEnabled[(int)CBullet.BULLET_TYPE.TYPE_SHOOT2] = true;
				iType = 18;
			}
			else if(s.Equals("itemShoot3"))
			{
				bWeaponsEnabled[(int)CBullet.BULLET_TYPE.TYPE_SHOOT3] = true;
				iType = 19;
			}
			else if(s.Equals("itemShoot4"))
			{
				bWeaponsEnabled[(int)CBullet.BULLET_TYPE.TYPE_SHOOT4] = true;
				iType = 20;
			}
			else if(s.Equals("itemShoot5"))
			{
				bWeaponsEnabled[(int)CBullet.BULLET_TYPE.TYPE_SHOOT5] = true;
				iType = 21;
			}
			else if(s.Equals("itemShoot6"))
			{
				bWeaponsEnabled[(int)CBullet.BULLET_TYPE.TYPE_SHOOT6] = true;
				iType = 22;
			}
			else if(s.Equals("itemShoot7"))
			{
				bWeaponsEnabled[(int)CBullet.BULLET_TYPE.TYPE_SHOOT7] = true;
				iType = 23;
			}
			else if(s.Equals("itemShoot8"))
			{
				bWeaponsEnabled[(int)CBullet.BULLET_TYPE.TYPE_SHOOT8] = true;
				iType = 24;
			}
			else if(s.Equals("itemShoot9"))
			{
				bWeaponsEnabled[(int)CBullet.BULLET_TYPE.TYPE_SHOOT9] = true;
				iType = 25;
			}
			else if(s.Equals("itemShoot10"))
			{
				bWeaponsEnabled[(int)CBullet.BULLET_TYPE.TYPE_SHOOT10] = true;
				iType = 26;
			}
			else if(s.Equals("itemShoot11"))
			{
				bWeaponsEnabled[(int)CBullet.BULLET_TYPE.TYPE_SHOOT11] = true;
				iType = 27;
			}
			else if(s.Equals("itemShoot12"))
			{
				bWeaponsEnabled[(int)CBullet.BULLET_TYPE.TYPE_SHOOT12] = true;
				iType = 28;
			}
			else if(s.Equals("itemShoot13"))
			{
				bWeaponsEnabled[(int)CBullet.BULLET_TYPE.TYPE_SHOOT13] = true;
				iType = 29;
			}
			else if(s.Equals("itemShoot14"))
			{
				bWeaponsEnabled[(int)CBullet.BULLET_TYPE.TYPE_SHOOT14] = true;
				iType = 30;
			}
			else if(s.Equals("itemShoot15"))
			{
				bWeaponsEnabled[(int)CBullet.BULLET_TYPE.TYPE_SHOOT15] = true;
				iType = 31;
			}
			else if(s.Equals("itemShoot16"))
			{
				bWeaponsEnabled[(int)CBullet.BULLET_TYPE.TYPE_SHOOT16] = true;
				iType = 32;
			}
			else if(s.Equals("itemShoot17"))
			{
				bWeaponsEnabled[(int)CBullet.BULLET_TYPE.TYPE_SHOOT17] = true;
				iType = 33;
			}
			else if(s.Equals("itemShoot18"))
			{
				bWeaponsEnabled[(int)CBullet.BULLET_TYPE.TYPE_SHOOT18] = true;
				iType = 34;
			}
			else if(s.Equals("itemShoot19"))
			{
				bWeaponsEnabled[(int)CBullet.BULLET_TYPE.TYPE_SHOOT19] = true;
				iType = 35;
			}
			else if(s.Equals("itemShoot20"))
			{
				bWeaponsEnabled[(int)CBullet.BULLET_TYPE.TYPE_SHOOT20] = true;
				iType = 36;
			}
			else if(s.Equals("itemShootTree"))
			{
				bWeaponsEnabled[(int)CBullet.BULLET_TYPE.TYPE_TREE] = true;
				iType = 37;
			}
			else if(s.Equals("itemBomb"))
			{
				bWeaponsEnabled[(int)CBullet.BULLET_TYPE.TYPE_BOMB] = true;
				iType = 38;
			}
			else if(s.Equals("itemMeat"))
			{
				bWeaponsEnabled[(int)CBullet.BULLET_TYPE.TYPE_MEAT] = true;
				iType = 39;
			}
			else if(s.Equals("itemEnergy1"))
			{
				bWeaponsEnabled[(int)CBullet.BULLET_TYPE.TYPE_ENERGY1] = true;
				iType = 40;
			}
			else if(s.Equals("itemDynamite"))
			{
				bWeaponsEnabled[(int)CBullet.BULLET_TYPE.TYPE_DYNAMITE] = true;
				iType = 41;
			}
			else if(s.Equals("itemDynamite2"))
			{
				bWeaponsEnabled[(int)CBullet.BULLET_TYPE.TYPE_DYNAMITE2] = true;
				iType = 42;
			}
			else if(s.Equals("itemShield1"))
			{
				// Shields use fixed flag indexes 0 to 2 and item slots 44, 49 and 50, so they are
				// not contiguous with the weapon items.
				bShieldsEnabled[0] = true;
				iType = 44;
			}
			else if(s.Equals("itemShield2"))
			{
				bShieldsEnabled[1] = true;
				iType = 49;
			}
			else if(s.Equals("itemShield3"))
			{
				bShieldsEnabled[2] = true;
				iType = 50;
			}
			else if(s.Equals("itemTorch"))
				continue;
			else if(s.Equals("itemRune"))
				continue;
			
			
			// Required tags for every item that was not skipped, including lifeTime and
			// requiredRestartsUnlock.
			itemConf[iType].inumStart = System.Convert.ToInt32(itemNode.SelectSingleNode("numStart").InnerText);
			itemConf[iType].iNumItems =0;
			itemConf[iType].fWait =0.0f;
			itemConf[iType].fStartTime = float.Parse(itemNode.SelectSingleNode("startTime").InnerText, CultureInfo.InvariantCulture);
			itemConf[iType].fMaxA = float.Parse(itemNode.SelectSingleNode("maxItemsA").InnerText, CultureInfo.InvariantCulture);
			itemConf[iType].fMaxB = float.Parse(itemNode.SelectSingleNode("maxItemsB").InnerText, CultureInfo.InvariantCulture);
			itemConf[iType].fMaxC = float.Parse(itemNode.SelectSingleNode("maxItemsC").InnerText, CultureInfo.InvariantCulture);
			itemConf[iType].fRespawnTimeA = float.Parse(itemNode.SelectSingleNode("respawnItemsA").InnerText, CultureInfo.InvariantCulture);
			itemConf[iType].fRespawnTimeB = float.Parse(itemNode.SelectSingleNode("respawnItemsB").InnerText, CultureInfo.InvariantCulture);
			itemConf[iType].fRespawnTimeC = float.Parse(itemNode.SelectSingleNode("respawnItemsC").InnerText, CultureInfo.InvariantCulture);
			itemConf[iType].fLifeTime = float.Parse(itemNode.SelectSingleNode("lifeTime").InnerText, CultureInfo.InvariantCulture);
			itemConf[iType].requiredRestartsUnlock = System.Convert.ToInt32(itemNode.SelectSingleNode("requiredRestartsUnlock").InnerText);
			
		}
	}
	
	
	/// <summary>
	/// Builds a zone's crystal table from crystals/crystal children using the same item struct as
	/// _parseItem, with four slots chosen by id.
	/// </summary>
	private static void _parseCrystals(out CLevelManager.STRITEMCONFIG[] crystalConf, XmlNode node)
	{
		crystalConf = new CLevelManager.STRITEMCONFIG[4];
		foreach(XmlNode crystalNode in node.SelectNodes("crystals/crystal"))
		{
			
			string s = crystalNode.Attributes.GetNamedItem("id").Value;
			// An unknown id leaves this at 4, one past the end, so the writes below throw
			// IndexOutOfRangeException.
			int iType = 4;
			
			if(s.Equals("itemCrystal"))
				iType = 0;
			else if(s.Equals("itemGroupCrystal1"))
				iType = 1;
			else if(s.Equals("itemGroupCrystal2"))
				iType = 2;
			else if(s.Equals("itemGroupCrystal3"))
				iType = 3;
			
			
			// Every crystal needs all of these tags, spelled with the Crystals suffix rather than
			// Items.
			crystalConf[iType].inumStart = System.Convert.ToInt32(crystalNode.SelectSingleNode("numStart").InnerText);
			crystalConf[iType].iNumItems =0;
			crystalConf[iType].fWait =0.0f;
			crystalConf[iType].fStartTime = float.Parse(crystalNode.SelectSingleNode("startTime").InnerText, CultureInfo.InvariantCulture);
			crystalConf[iType].fMaxA = float.Parse(crystalNode.SelectSingleNode("maxCrystalsA").InnerText, CultureInfo.InvariantCulture);
			crystalConf[iType].fMaxB = float.Parse(crystalNode.SelectSingleNode("maxCrystalsB").InnerText, CultureInfo.InvariantCulture);
			crystalConf[iType].fMaxC = float.Parse(crystalNode.SelectSingleNode("maxCrystalsC").InnerText, CultureInfo.InvariantCulture);
			crystalConf[iType].fRespawnTimeA = float.Parse(crystalNode.SelectSingleNode("respawnCrystalsA").InnerText, CultureInfo.InvariantCulture);
			crystalConf[iType].fRespawnTimeB = float.Parse(crystalNode.SelectSingleNode("respawnCrystalsB").InnerText, CultureInfo.InvariantCulture);
			crystalConf[iType].fRespawnTimeC = float.Parse(crystalNode.SelectSingleNode("respawnCrystalsC").InnerText, CultureInfo.InvariantCulture);
			crystalConf[iType].fLifeTime = float.Parse(crystalNode.SelectSingleNode("lifeTime").InnerText, CultureInfo.InvariantCulture);
		}
	}
	
	/// <summary>
	/// Loads a standalone decoration file and reads one enemy config directly from its root
	/// element, using the same common fields _parseEnemy reads but none of the kind-specific ones.
	/// </summary>
	public void processSpawnDecoration(string sFile, out CLevelManager.STRENEMYCONFIG enemyConf)
	{
		// sFile is a path under Resources/Data/Decorations given without extension, as
		// Resources.Load expects. A missing asset returns null, and the .text access two lines
		// later then throws NullReferenceException.
		TextAsset xmlFile = (TextAsset)Resources.Load("Data/Decorations/"+sFile, typeof (TextAsset));
		Debug.Log(xmlFile);
		XmlDocument xml = new XmlDocument();
		// With no resolver, the parser does not fetch external DTDs or entities referenced by the
		// text.
		xml.XmlResolver = null;
		xml.LoadXml(xmlFile.text);
		// The root must be named spawnDecoration. The tags are read straight from it, not from
		// enemies/enemy children as in level files.
		XmlNode decorNode = xml.SelectSingleNode("spawnDecoration");
		
		
		// Starts from a fresh struct, so shooting and twister fields stay at their defaults
		// because nothing here reads them.
		enemyConf = new CLevelManager.STRENEMYCONFIG();
		
		enemyConf.inumStart = System.Convert.ToInt32(decorNode.SelectSingleNode("numStart").InnerText);
		enemyConf.iNumEnemies =0;
		enemyConf.fWait =0.0f;
		enemyConf.fStartTime = float.Parse(decorNode.SelectSingleNode("startTime").InnerText, CultureInfo.InvariantCulture);
		enemyConf.fMaxA = float.Parse(decorNode.SelectSingleNode("maxeEnemiesA").InnerText, CultureInfo.InvariantCulture);
		enemyConf.fMaxB = float.Parse(decorNode.SelectSingleNode("maxeEnemiesB").InnerText, CultureInfo.InvariantCulture);
		enemyConf.fMaxC = float.Parse(decorNode.SelectSingleNode("maxeEnemiesC").InnerText, CultureInfo.InvariantCulture);
		enemyConf.fRespawnTimeA = float.Parse(decorNode.SelectSingleNode("respawnEnemiesA").InnerText, CultureInfo.InvariantCulture);
		enemyConf.fRespawnTimeB = float.Parse(decorNode.SelectSingleNode("respawnEnemiesB").InnerText, CultureInfo.InvariantCulture);
		enemyConf.fRespawnTimeC = float.Parse(decorNode.SelectSingleNode("respawnEnemiesC").InnerText, CultureInfo.InvariantCulture);
		enemyConf.iLife = System.Convert.ToInt32(decorNode.SelectSingleNode("life").InnerText);
		enemyConf.iDamage = System.Convert.ToInt32(decorNode.SelectSingleNode("damage").InnerText);
		enemyConf.fRotationSpeed = float.Parse(decorNode.SelectSingleNode("rotationSpeed").InnerText, CultureInfo.InvariantCulture);
		enemyConf.fBetweenAttackTime = float.Parse(decorNode.SelectSingleNode("betweenAttackTime").InnerText, CultureInfo.InvariantCulture);
		
		enemyConf.fCriticalDamageMin = float.Parse(decorNode.SelectSingleNode("criticalDamageMin").InnerText, CultureInfo.InvariantCulture);
		enemyConf.fCriticalDamageMax = float.Parse(decorNode.SelectSingleNode("criticalDamageMax").InnerText, CultureInfo.InvariantCulture);
		enemyConf.fCriticalChance = float.Parse(decorNode.SelectSingleNode("criticalChance").InnerText, CultureInfo.InvariantCulture);
		enemyConf.fScaleIndex = float.Parse(decorNode.SelectSingleNode("scaleIndex").InnerText, CultureInfo.InvariantCulture);
		enemyConf.fScaleIndexB = float.Parse(decorNode.SelectSingleNode("scaleIndexB").InnerText, CultureInfo.InvariantCulture);
		
		enemyConf.behaviorNode = decorNode.SelectSingleNode("behavior");
		// Same 1-based to 0-based shift as in _parseEnemy, with INZONE when the element is absent.
		if(decorNode.SelectSingleNode("respawnType")!=null)
			enemyConf.respawnType =  (CBehaviorFactory.RESPAWN_TYPE)( System.Convert.ToInt32(decorNode.SelectSingleNode("respawnType").Attributes.GetNamedItem("type").Value) -1);
		else
			enemyConf.respawnType = CBehaviorFactory.RESPAWN_TYPE.INZONE;
		
	}
	
	
	/// <summary>
	/// Parses a level file into the match config, which has reward data, per-mission targets and
	/// per-mission zone arrays. It also returns the mission times separately and the union of
	/// weapon and shield flags over every zone in every mission.
	/// </summary>
	public void processLevel(string sFile,  out CLevelManager.STRMATCHCONFIG mathConfig, out float[] fMathTime, out bool[] bWeaponsEnabled, out bool[] bShieldsEnabled)
	{
		// Out parameters must be assigned before use; null here marks that no zone has been parsed
		// yet for the merge below. A level with no missions, or with missions that have no zones,
		// returns both flag arrays as null.
		bWeaponsEnabled = null;
		bShieldsEnabled = null;
		mathConfig = new CLevelManager.STRMATCHCONFIG();
		// sFile is a path under Resources/Data/Levels without extension; a missing asset causes a
		// NullReferenceException at xmlFile.text.
		TextAsset xmlFile = (TextAsset)Resources.Load("Data/Levels/"+sFile, typeof (TextAsset));
		XmlDocument xml = new XmlDocument();
		xml.XmlResolver = null;
		xml.LoadXml(xmlFile.text);
		XmlNode matchNode = xml.SelectSingleNode("level");
		
		// Two reward slots: rewardCoin uses 0 and rewardAmmo uses 1. A reward kind that is not
		// listed keeps default values.
		mathConfig.rewardData = new CLevelManager.STRREWARDCONFIG[2];
		
		foreach(XmlNode rewardNode in matchNode.SelectNodes("rewards/reward"))
		{
			string s = rewardNode.Attributes.GetNamedItem("id").Value;
			// An unknown reward id leaves this at 2, and the writes below throw
			// IndexOutOfRangeException.
			int iType = 2;
			if(s.Equals("rewardCoin"))
				iType = 0;
			else if(s.Equals("rewardAmmo"))
				iType = 1;
			
			mathConfig.rewardData[iType].fChance = float.Parse( rewardNode.SelectSingleNode("chances").InnerText, CultureInfo.InvariantCulture);
			// Min, max and lifeTime are parsed as integers and then stored in float fields, so
			// text such as "1.5" throws FormatException instead of being rounded.
			mathConfig.rewardData[iType].fMinValue = System.Convert.ToInt32(rewardNode.SelectSingleNode("minValue").InnerText);
			mathConfig.rewardData[iType].fMaxValue = System.Convert.ToInt32(rewardNode.SelectSingleNode("maxValue").InnerText);
			mathConfig.rewardData[iType].fLifeTime = System.Convert.ToInt32(rewardNode.SelectSingleNode("lifeTime").InnerText);
			
		}
		
		
		
		
		// Counted with the same XPath the loop below walks, so every per-mission array is exactly
		// as long as the number of mission elements.
		mathConfig.iNumMissions = matchNode.SelectNodes("missions/mission").Count;
		
		// These arrays are indexed by each mission's id attribute, not its position, so ids must
		// be exactly 0 to count-1. For example, three missions with ids 0, 1, 3 throw at id 3.
		// Duplicate ids overwrite each other and leave a slot unfilled, and zoneData stays null in
		// that slot.
		fMathTime  = new float[mathConfig.iNumMissions];
		mathConfig.iPlayerStartLife = new int[mathConfig.iNumMissions];
		mathConfig.fTime = new float[mathConfig.iNumMissions];
		mathConfig.iTargetScore = new int[mathConfig.iNumMissions];
		mathConfig.iTargetEnemies = new int[mathConfig.iNumMissions];
		mathConfig.zoneData = new CLevelManager.STRZONECONFIG[mathConfig.iNumMissions][];
		foreach(XmlNode matchLevelNode in matchNode.SelectNodes("missions/mission"))
		{
			int iType = System.Convert.ToInt32( matchLevelNode.Attributes.GetNamedItem("id").Value);
			mathConfig.iPlayerStartLife[iType] = System.Convert.ToInt32(matchLevelNode.SelectSingleNode("playerLife").InnerText);
			// missionTime is parsed as an integer and widened to float, so a fractional time in
			// the file throws FormatException.
			mathConfig.fTime[iType] = System.Convert.ToInt32(matchLevelNode.SelectSingleNode("missionTime").InnerText);
			// The separate out array gets the same per-mission time values.
			fMathTime[iType] = mathConfig.fTime[iType];
			mathConfig.iTargetScore[iType] = System.Convert.ToInt32(matchLevelNode.SelectSingleNode("scoreTarget").InnerText);
			mathConfig.iTargetEnemies[iType] = System.Convert.ToInt32(matchLevelNode.SelectSingleNode("enemiesTarget").InnerText);
			
			
			int iNumSubZones = matchLevelNode.SelectNodes("zones/zone").Count;
			
			// Zones are stored in document order through j. The id attribute is kept only in
			// idZone, so zone ids need not be contiguous.
			mathConfig.zoneData[iType] = new CLevelManager.STRZONECONFIG[iNumSubZones];
			int j=0;
			foreach(XmlNode zoneNode in matchLevelNode.SelectNodes("zones/zone"))
			{
				//get config
				int iSubzone = System.Convert.ToInt32( zoneNode.Attributes.GetNamedItem("id").Value);
				
				// Records the XML id, which can differ from this zone's position j in the array.
				mathConfig.zoneData[iType][j].idZone = iSubzone;
				
				mathConfig.zoneData[iType][j].iMaxCrystals = System.Convert.ToInt32(zoneNode.SelectSingleNode("maxCrystals").InnerText );
				
				mathConfig.zoneData[iType][j].iMaxEnemies = System.Convert.ToInt32(zoneNode.SelectSingleNode("maxEnemies").InnerText);
				mathConfig.zoneData[iType][j].iMaxItems = System.Convert.ToInt32( zoneNode.SelectSingleNode("maxItems").InnerText);
				
				
				// Crystals, enemies and items for the zone all come from children of the zone
				// element itself.
				_parseCrystals(out mathConfig.zoneData[iType][j].crystalsData, zoneNode);
				
				
				// Allocates a fresh 39-slot enemy table for this zone.
				_parseEnemy(out mathConfig.zoneData[iType][j].enemiesData, zoneNode);
				
				
				// Saves the flags merged so far, because _parseItem replaces both out arrays with
				// new ones. For example, if zone 1 lists itemShoot2 and itemShield1 and zone 2
				// lists itemShoot5, the final arrays have weapon 0, TYPE_SHOOT2 and TYPE_SHOOT5
				// set, plus shield 0. The union spans all missions, not one.
				bool[] bLastWeapons = bWeaponsEnabled, bLastShields = bShieldsEnabled;
				_parseItem(out mathConfig.zoneData[iType][j].itemsData, zoneNode, out bWeaponsEnabled, out bShieldsEnabled);
				// Skipped for the first zone, where the saved arrays are null. After that, the old
				// and new arrays have the same lengths (41 and 3) because _parseItem always
				// allocates those sizes, so the index stays in range.
				for (int w = 0; bLastWeapons != null && w < bLastWeapons.Length; w++) bWeaponsEnabled[w] |= bLastWeapons[w];
				for (int w = 0; bLastShields != null && w < bLastShields.Length; w++) bShieldsEnabled[w] |= bLastShields[w];
				
				// Each spawnDecoration overwrites the zone's single decorationData, so only the
				// last one in document order is kept; a zone with none keeps a default value.
				foreach(XmlNode decorNode in zoneNode.SelectNodes("spawnDecorations/spawnDecoration"))
				{
					_parseSpawnDecoration(out mathConfig.zoneData[iType][j].decorationData, decorNode);
				}
				
				
				
				// Subzones are counted and stored in document order through k, with their id
				// attribute kept in idSubZone.
				int iNumSubzones = zoneNode.SelectNodes("subZones/subZone").Count;
				mathConfig.zoneData[iType][j].iNumSubZones = iNumSubzones;
				mathConfig.zoneData[iType][j].subZoneData = new CLevelManager.STRSUBZONECONFIG[iNumSubzones];
				int k = 0;
				foreach(XmlNode subZoneNode in zoneNode.SelectNodes("subZones/subZone"))
				{
					// Each subzone needs an id attribute and a maxEnemies element.
					mathConfig.zoneData[iType][j].subZoneData[k].idSubZone =  System.Convert.ToInt32( subZoneNode.Attributes.GetNamedItem("id").Value);
					mathConfig.zoneData[iType][j].subZoneData[k].iMaxEnemies = System.Convert.ToInt32(subZoneNode.SelectSingleNode("maxEnemies").InnerText);
					
					mathConfig.zoneData[iType][j].subZoneData[k].enemiesData = new CLevelManager.STRENEMYCONFIG[39];
					// Subzones only get an enemy table, parsed from their own enemies/enemy
					// children by the same rules as zones; they have no crystals, items or
					// decorations.
					_parseEnemy(out mathConfig.zoneData[iType][j].subZoneData[k].enemiesData, subZoneNode);
					
					k++;
				}
				
				j++;
			}
		}
		
	}
	
	public void iniProfile() {
	}

	public void processProfile(string sFile) {

	}
	public void saveProfile(string sFile) {

	}
	
	/// <summary>
	/// Returns true only when both arrays have the same length and every byte matches, and stops at
	/// the first mismatch. Two empty arrays compare equal, and a null argument throws
	/// NullReferenceException at the length check.
	/// </summary>
	bool CompareArray( byte[] FirstArray, byte [] SecondArray )
	{
		if( FirstArray.Length != SecondArray.Length )
			return false;
		for( int i = 0; i < FirstArray.Length; i++ )
	    {
			if( FirstArray[i] != SecondArray[i] )
				return false; 
		}

		return true;
	}
}
