/*
 * Keeps the game's settings and progress in config.xml under Unity's persistent data path. Awake
 * reads the file if it exists and otherwise creates it from the current field values. LoadOld
 * recognises a legacy layout by its "root" element and converts it with Save. Any other file goes
 * to Load_1, which checks the stored GameVersion: version 1 is rewritten by Save, and version 2 is
 * fully read by Load. Save always writes a "main" element with two child elements, Engine_1 and
 * Chest_1, and the loaders find every value by its attribute name.
 */
using System;
using System.Globalization;
using System.IO;
using System.Xml.Linq;
using UnityEngine;
using UnityEngine.UI;


public class SystemScript : MonoBehaviour 
{
	/// <summary>
	/// Shown as "$" plus the value by Awake and every Update; LoadOld adds 500 to it when it
	/// converts a legacy file.
	/// </summary>
	public int Money;
	public Text MoneyText;
	/// <summary>
	/// Only the loaders set this field; Save writes the literal 2 instead of reading it.
	/// </summary>
	public int GameVersion;
	public int Pricep;
	/// <summary>
	/// Save and the loaders use indices 0 to 2, so the array needs at least three elements, stored
	/// as YT_1 to YT_3.
	/// </summary>
	public int[] YouTubers;
	/// <summary>
	/// Indices 0 to 3 are used, so the array needs four elements, stored as W_1 to W_4.
	/// </summary>
	public int[] WheelSelected;
	public int SteeringSelected;
	/// <summary>
	/// Stored as the Fuel attribute; the legacy layout keeps it as a whole number.
	/// </summary>
	public float CarFuel;
	public float JerrycanFuel;
	public int StikerLeft;
	public int StikerRight;
	public Vector3 bodyColor;
	/// <summary>
	/// Needs four entries; entry i is stored as R_n, G_n and B_n with n = i + 1, for example
	/// wheelColor[2].y as G_3.
	/// </summary>
	public Vector3[] wheelColor;
	/// <summary>
	/// Needs 13 entries, paired by index with EngineObjectsCondition; index i is stored as E_n and
	/// EC_n with n = i + 1.
	/// </summary>
	public int[] EngineObjects;
	public int[] EngineObjectsCondition;
	/// <summary>
	/// The three fluid values go on the Engine_1 child, not on the main element.
	/// </summary>
	public int EngineBrakeWater;
	public int EngineAntiFreeze;
	public int EngineOil;

	//CONIF
	public int Sound;
	/// <summary>
	/// These settings share the main element with the progress values, so Save and Load always
	/// handle them together.
	/// </summary>
	public int SteeringAngle;
	public int SteeringWheelBack;
	public int ControlSet;
	public int Language;
	public float Sensivity;
	public int Box_level;
	public int Log;
	/// <summary>
	/// Needs eight entries, paired by index with ChestOneCondition and stored in Chest_1 as I_n and
	/// C_n.
	/// </summary>
	public int[] ChestOneItems;
	public int[] ChestOneCondition;


	/// <summary>
	/// Any existing file, whatever its layout, goes through LoadOld, which picks the reader. A
	/// missing file is created from the values set in the inspector.
	/// </summary>
	public void Awake()
	{
		Debug.Log (Application.persistentDataPath);
		if (System.IO.File.Exists (Application.persistentDataPath + "/config.xml")) 
		{
			LoadOld ();
		}
		else 
		{
			Save ();
		}
		// Sets the label here so it is right before the first Update.
		MoneyText.text = "$" + Money.ToString ();
	}

	// Update is called once per frame
	public void Update () 
	{
		// The label is rebuilt every frame, so a change to Money from anywhere shows up on the
		// next frame.
		MoneyText.text = "$" + Money.ToString ();
		// P saves the current state at once. Backspace calls Load, which expects the version-2
		// layout.
		if (Input.GetKeyDown(KeyCode.P)) 
		{
			Save ();
		}

		//Debug
		if (Input.GetKeyDown(KeyCode.Backspace)) 
		{
			Load ();
		}
	}


	/// <summary>
	/// Builds the whole document from the fields and overwrites the file. Nothing already on disk
	/// is merged in, so any field changed since the last load is written as it stands now.
	/// </summary>
	public void Save()
	{

		XElement main = new XElement ("main");
		main.Add (new XAttribute ("Sound", Sound));
		main.Add (new XAttribute ("Angle", SteeringAngle));
		main.Add (new XAttribute ("WheelBack", SteeringWheelBack));
		main.Add (new XAttribute ("ControlSet", ControlSet));
		main.Add (new XAttribute ("Lang", Language));
		main.Add (new XAttribute ("Log", Log));
		main.Add (new XAttribute ("Sensivity", Sensivity));

		main.Add (new XAttribute ("Money", Money));
		// The literal 2 marks the file as the full layout, so the next start goes through Load_1
		// into Load.
		main.Add (new XAttribute ("GameVersion", 2));
		main.Add (new XAttribute ("W_1", WheelSelected[0]));
		main.Add (new XAttribute ("W_2", WheelSelected[1]));
		main.Add (new XAttribute ("W_3", WheelSelected[2]));
		main.Add (new XAttribute ("W_4", WheelSelected[3]));
		main.Add (new XAttribute ("Steering", SteeringSelected));
		main.Add (new XAttribute ("Fuel", CarFuel));
		main.Add (new XAttribute ("JFuel", JerrycanFuel));
		main.Add (new XAttribute ("R", bodyColor.x));
		main.Add (new XAttribute ("G", bodyColor.y));
		main.Add (new XAttribute ("B", bodyColor.z));
		main.Add (new XAttribute ("Pricep", Pricep));
		main.Add (new XAttribute ("YT_1", YouTubers[0]));
		main.Add (new XAttribute ("YT_2", YouTubers[1]));
		main.Add (new XAttribute ("YT_3", YouTubers[2]));
		main.Add (new XAttribute ("R_1", wheelColor[0].x));
		main.Add (new XAttribute ("G_1", wheelColor[0].y));
		main.Add (new XAttribute ("B_1", wheelColor[0].z));
		main.Add (new XAttribute ("R_2", wheelColor[1].x));
		main.Add (new XAttribute ("G_2", wheelColor[1].y));
		main.Add (new XAttribute ("B_2", wheelColor[1].z));
		main.Add (new XAttribute ("R_3", wheelColor[2].x));
		main.Add (new XAttribute ("G_3", wheelColor[2].y));
		main.Add (new XAttribute ("B_3", wheelColor[2].z));
		main.Add (new XAttribute ("R_4", wheelColor[3].x));
		main.Add (new XAttribute ("G_4", wheelColor[3].y));
		main.Add (new XAttribute ("B_4", wheelColor[3].z));
		// The loaders find children and attributes by name, so their order in the element does not
		// matter.
		main.Add (SaveEngine());
		main.Add (ChestOne());
		Debug.Log ("Save");


		XDocument xDocument = new XDocument (new object[] { main }); 
		// float values go through XAttribute in invariant format, and the loads read them back the
		// same way, whatever the locale.
		File.WriteAllText (Application.persistentDataPath + "/config.xml", xDocument.ToString ()); 
	}
	/// <summary>
	/// Expects every attribute plus the Engine_1 and Chest_1 children. If one is missing, Attribute
	/// or Element returns null and the .Value access throws NullReferenceException. Fields assigned
	/// before that point keep their new values.
	/// </summary>
	public void Load()
	{
		if (System.IO.File.Exists (Application.persistentDataPath + "/config.xml")) 
		{
				// If the root element is not named "main", Element returns null and the next line
				// throws.
				XElement xml = XDocument.Parse (System.IO.File.ReadAllText (Application.persistentDataPath + "/config.xml")).Element("main");
				Sound = int.Parse(xml.Attribute("Sound").Value);
				SteeringAngle = int.Parse(xml.Attribute("Angle").Value);
				ControlSet = int.Parse(xml.Attribute("ControlSet").Value);
				SteeringWheelBack = int.Parse(xml.Attribute("WheelBack").Value);
				Language = int.Parse(xml.Attribute("Lang").Value);
				Log = int.Parse(xml.Attribute("Log").Value);
				// Floats are parsed with the invariant culture to match how XAttribute wrote them.
				Sensivity = float.Parse(xml.Attribute("Sensivity").Value, CultureInfo.InvariantCulture);
				Money = int.Parse(xml.Attribute("Money").Value);
				GameVersion = int.Parse(xml.Attribute("GameVersion").Value);
				WheelSelected[0] = int.Parse(xml.Attribute("W_1").Value);
				WheelSelected[1] = int.Parse(xml.Attribute("W_2").Value);
				WheelSelected[2] = int.Parse(xml.Attribute("W_3").Value);
				WheelSelected[3] = int.Parse(xml.Attribute("W_4").Value);
				SteeringSelected = int.Parse(xml.Attribute("Steering").Value);
				CarFuel = float.Parse (xml.Attribute ("Fuel").Value, CultureInfo.InvariantCulture); 
				JerrycanFuel = float.Parse (xml.Attribute ("JFuel").Value, CultureInfo.InvariantCulture); 
				bodyColor.x = float.Parse(xml.Attribute("R").Value, CultureInfo.InvariantCulture);
				bodyColor.y = float.Parse(xml.Attribute("G").Value, CultureInfo.InvariantCulture);
				bodyColor.z = float.Parse(xml.Attribute("B").Value, CultureInfo.InvariantCulture);
				Pricep = int.Parse(xml.Attribute("Pricep").Value);
				YouTubers[0] = int.Parse(xml.Attribute("YT_1").Value);
				YouTubers[1] = int.Parse(xml.Attribute("YT_2").Value);
				YouTubers[2] = int.Parse(xml.Attribute("YT_3").Value);
				wheelColor[0].x = float.Parse(xml.Attribute("R_1").Value, CultureInfo.InvariantCulture);
				wheelColor[0].y = float.Parse(xml.Attribute("G_1").Value, CultureInfo.InvariantCulture);
				wheelColor[0].z = float.Parse(xml.Attribute("B_1").Value, CultureInfo.InvariantCulture);
				wheelColor[1].x = float.Parse(xml.Attribute("R_2").Value, CultureInfo.InvariantCulture);
				wheelColor[1].y = float.Parse(xml.Attribute("G_2").Value, CultureInfo.InvariantCulture);
				wheelColor[1].z = float.Parse(xml.Attribute("B_2").Value, CultureInfo.InvariantCulture);
				wheelColor[2].x = float.Parse(xml.Attribute("R_3").Value, CultureInfo.InvariantCulture);
				wheelColor[2].y = float.Parse(xml.Attribute("G_3").Value, CultureInfo.InvariantCulture);
				wheelColor[2].z = float.Parse(xml.Attribute("B_3").Value, CultureInfo.InvariantCulture);
				wheelColor[3].x = float.Parse(xml.Attribute("R_4").Value, CultureInfo.InvariantCulture);
				wheelColor[3].y = float.Parse(xml.Attribute("G_4").Value, CultureInfo.InvariantCulture);
				wheelColor[3].z = float.Parse(xml.Attribute("B_4").Value, CultureInfo.InvariantCulture);
				///// engine /////
				XElement engine = xml.Element("Engine_1");
				// Values come from the Engine_1 child; attribute E_n fills index n - 1, so E_13
				// goes to EngineObjects[12].
				EngineObjects[0] = int.Parse(engine.Attribute("E_1").Value);
				EngineObjects[1] = int.Parse(engine.Attribute("E_2").Value);
				EngineObjects[2] = int.Parse(engine.Attribute("E_3").Value);
				EngineObjects[3] = int.Parse(engine.Attribute("E_4").Value);
				EngineObjects[4] = int.Parse(engine.Attribute("E_5").Value);
				EngineObjects[5] = int.Parse(engine.Attribute("E_6").Value);
				EngineObjects[6] = int.Parse(engine.Attribute("E_7").Value);
				EngineObjects[7] = int.Parse(engine.Attribute("E_8").Value);
				EngineObjects[8] = int.Parse(engine.Attribute("E_9").Value);
				EngineObjects[9] = int.Parse(engine.Attribute("E_10").Value);
				EngineObjects[10] = int.Parse(engine.Attribute("E_11").Value);
				EngineObjects[11] = int.Parse(engine.Attribute("E_12").Value);
				EngineObjects[12] = int.Parse(engine.Attribute("E_13").Value);
				EngineObjectsCondition[0] = int.Parse(engine.Attribute("EC_1").Value);
				EngineObjectsCondition[1] = int.Parse(engine.Attribute("EC_2").Value);
				EngineObjectsCondition[2] = int.Parse(engine.Attribute("EC_3").Value);
				EngineObjectsCondition[3] = int.Parse(engine.Attribute("EC_4").Value);
				EngineObjectsCondition[4] = int.Parse(engine.Attribute("EC_5").Value);
				EngineObjectsCondition[5] = int.Parse(engine.Attribute("EC_6").Value);
				EngineObjectsCondition[6] = int.Parse(engine.Attribute("EC_7").Value);
				EngineObjectsCondition[7] = int.Parse(engine.Attribute("EC_8").Value);
				EngineObjectsCondition[8] = int.Parse(engine.Attribute("EC_9").Value);
				EngineObjectsCondition[9] = int.Parse(engine.Attribute("EC_10").Value);
				EngineObjectsCondition[10] = int.Parse(engine.Attribute("EC_11").Value);
				EngineObjectsCondition[11] = int.Parse(engine.Attribute("EC_12").Value);
				EngineObjectsCondition[12] = int.Parse(engine.Attribute("EC_13").Value);

				// Read in a different order from how SaveEngine writes them; lookup by name makes
				// that harmless.
				EngineOil = int.Parse(engine.Attribute("Oil").Value);
				EngineAntiFreeze = int.Parse(engine.Attribute("AntiFreeze").Value);
				EngineBrakeWater = int.Parse(engine.Attribute("BrakeWater").Value);

				///// Box_1 /////
				XElement box1 = xml.Element("Chest_1");
				// Values come from the Chest_1 child that ChestOne built, using the same I_n / C_n
				// to index n - 1 mapping.
				ChestOneItems[0] = int.Parse(box1.Attribute("I_1").Value);
				ChestOneItems[1] = int.Parse(box1.Attribute("I_2").Value);
				ChestOneItems[2] = int.Parse(box1.Attribute("I_3").Value);
				ChestOneItems[3] = int.Parse(box1.Attribute("I_4").Value);
				ChestOneItems[4] = int.Parse(box1.Attribute("I_5").Value);
				ChestOneItems[5] = int.Parse(box1.Attribute("I_6").Value);
				ChestOneItems[6] = int.Parse(box1.Attribute("I_7").Value);
				ChestOneItems[7] = int.Parse(box1.Attribute("I_8").Value);
				ChestOneCondition[0] = int.Parse(box1.Attribute("C_1").Value);
				ChestOneCondition[1] = int.Parse(box1.Attribute("C_2").Value);
				ChestOneCondition[2] = int.Parse(box1.Attribute("C_3").Value);
				ChestOneCondition[3] = int.Parse(box1.Attribute("C_4").Value);
				ChestOneCondition[4] = int.Parse(box1.Attribute("C_5").Value);
				ChestOneCondition[5] = int.Parse(box1.Attribute("C_6").Value);
				ChestOneCondition[6] = int.Parse(box1.Attribute("C_7").Value);
				ChestOneCondition[7] = int.Parse(box1.Attribute("C_8").Value);
		} 
		else 
		{
			// With no file, only a log line is written and every field keeps its value.
			Debug.Log ("Problem");
		}
	}
	/// <summary>
	/// Reads only the attributes stored in both version 1 and version 2. It skips Sensivity, the
	/// wheel colours, Engine_1 and Chest_1, then acts on GameVersion. For any version other than 1
	/// or 2, only the fields read here change.
	/// </summary>
	public void Load_1()
	{
		if (System.IO.File.Exists (Application.persistentDataPath + "/config.xml")) 
		{
			XElement xml = XDocument.Parse (System.IO.File.ReadAllText (Application.persistentDataPath + "/config.xml")).Element("main");

			Sound = int.Parse(xml.Attribute("Sound").Value);
			SteeringAngle = int.Parse(xml.Attribute("Angle").Value);
			ControlSet = int.Parse(xml.Attribute("ControlSet").Value);
			SteeringWheelBack = int.Parse(xml.Attribute("WheelBack").Value);
			Language = int.Parse(xml.Attribute("Lang").Value);
			Log = int.Parse(xml.Attribute("Log").Value);
			Money = int.Parse(xml.Attribute("Money").Value);
			GameVersion = int.Parse(xml.Attribute("GameVersion").Value);
			WheelSelected[0] = int.Parse(xml.Attribute("W_1").Value);
			WheelSelected[1] = int.Parse(xml.Attribute("W_2").Value);
			WheelSelected[2] = int.Parse(xml.Attribute("W_3").Value);
			WheelSelected[3] = int.Parse(xml.Attribute("W_4").Value);
			SteeringSelected = int.Parse(xml.Attribute("Steering").Value);
			CarFuel = float.Parse (xml.Attribute ("Fuel").Value, CultureInfo.InvariantCulture); 
			JerrycanFuel = float.Parse (xml.Attribute ("JFuel").Value, CultureInfo.InvariantCulture); 
			bodyColor.x = float.Parse(xml.Attribute("R").Value, CultureInfo.InvariantCulture);
			bodyColor.y = float.Parse(xml.Attribute("G").Value, CultureInfo.InvariantCulture);
			bodyColor.z = float.Parse(xml.Attribute("B").Value, CultureInfo.InvariantCulture);
			Pricep = int.Parse(xml.Attribute("Pricep").Value);
			YouTubers[0] = int.Parse(xml.Attribute("YT_1").Value);
			YouTubers[1] = int.Parse(xml.Attribute("YT_2").Value);
			YouTubers[2] = int.Parse(xml.Attribute("YT_3").Value);

			// For example, a version-1 file has its Money and wheel values read here. Save then
			// writes them together with the in-memory Sensivity, wheel colours, engine and chest
			// values, and stamps GameVersion 2.
			if (GameVersion == 1) 
			{
				Save ();
			}
			if (GameVersion == 2) 
			{
				// Load rereads everything, including the attributes just read, and adds the
				// version-2-only values.
				Load ();
			}
		} 
		else 
		{
			Debug.Log ("Problem");
		}
	}
	/// <summary>
	/// The legacy layout is marked by a root element named "root", with values in child elements
	/// instead of attributes. The file is parsed once to test for it and again to read it.
	/// </summary>
	public void LoadOld()
	{
		if (System.IO.File.Exists (Application.persistentDataPath + "/config.xml")) 
		{
			if (XDocument.Parse (System.IO.File.ReadAllText (Application.persistentDataPath + "/config.xml")).Element ("root") != null) 
			{
				XElement xml = XDocument.Parse (System.IO.File.ReadAllText (Application.persistentDataPath + "/config.xml")).Element("root");
				// The 500 is added only during conversion. For example, a stored 1200 becomes
				// 1700. The Save below then replaces the file with a "main" layout, so the next
				// start does not take this branch.
				Money = int.Parse(xml.Element ("Money").Value);
				Money = Money + 500;
				Language = int.Parse(xml.Element ("Language").Value);
				// Fuel is parsed as an int and then widened to float, so a value with a decimal
				// part throws FormatException.
				CarFuel = int.Parse(xml.Element ("Fuel").Value);
				// Writes the three converted values; every other attribute and both children come
				// from the current in-memory fields.
				Save ();
			}
			else 
			{
				Debug.Log ("LoadOLD Cansel");
				// Every file whose root is not "root", including "main" files, goes on to Load_1.
				Load_1 ();
			}
		} 
		else 
		{
			Debug.Log ("Problem");
		}
	}
	/// <summary>
	/// Builds the Chest_1 element from the eight item ids and then the eight conditions; Load reads
	/// them back by these same attribute names.
	/// </summary>
	public XElement ChestOne()
	{
		XAttribute A01 = new XAttribute("I_1" ,ChestOneItems[0]);
		XAttribute A02 = new XAttribute("I_2" ,ChestOneItems[1]);
		XAttribute A03 = new XAttribute("I_3" ,ChestOneItems[2]);
		XAttribute A04 = new XAttribute("I_4" ,ChestOneItems[3]);
		XAttribute A05 = new XAttribute("I_5" ,ChestOneItems[4]);
		XAttribute A06 = new XAttribute("I_6" ,ChestOneItems[5]);
		XAttribute A07 = new XAttribute("I_7" ,ChestOneItems[6]);
		XAttribute A08 = new XAttribute("I_8" ,ChestOneItems[7]);
		XAttribute B01 = new XAttribute("C_1" ,ChestOneCondition[0]);
		XAttribute B02 = new XAttribute("C_2" ,ChestOneCondition[1]);
		XAttribute B03 = new XAttribute("C_3" ,ChestOneCondition[2]);
		XAttribute B04 = new XAttribute("C_4" ,ChestOneCondition[3]);
		XAttribute B05 = new XAttribute("C_5" ,ChestOneCondition[4]);
		XAttribute B06 = new XAttribute("C_6" ,ChestOneCondition[5]);
		XAttribute B07 = new XAttribute("C_7" ,ChestOneCondition[6]);
		XAttribute B08 = new XAttribute("C_8" ,ChestOneCondition[7]);

		// The XElement constructor takes the attributes as content in the order given.
		XElement Box = new XElement ("Chest_1",A01,A02,A03,A04,A05,A06,A07,A08,B01,B02,B03,B04,B05,B06,B07,B08);
		return Box;
	}
	/// <summary>
	/// Builds the Engine_1 element: 13 part values, 13 conditions and the three fluid levels. Each
	/// attribute name must match the one Load looks up.
	/// </summary>
	public XElement SaveEngine()
	{
		XAttribute A1 = new XAttribute("E_1" ,EngineObjects[0]);
		XAttribute A2 = new XAttribute("E_2" ,EngineObjects[1]);
		XAttribute A3 = new XAttribute("E_3" ,EngineObjects[2]);
		XAttribute A4 = new XAttribute("E_4" ,EngineObjects[3]);
		XAttribute A5 = new XAttribute("E_5" ,EngineObjects[4]);
		XAttribute A6 = new XAttribute("E_6" ,EngineObjects[5]);
		XAttribute A7 = new XAttribute("E_7" ,EngineObjects[6]);
		XAttribute A8 = new XAttribute("E_8" ,EngineObjects[7]);
		XAttribute A9 = new XAttribute("E_9" ,EngineObjects[8]);
		XAttribute A10 = new XAttribute("E_10" ,EngineObjects[9]);
		XAttribute A11 = new XAttribute("E_11" ,EngineObjects[10]);
		XAttribute A12 = new XAttribute("E_12" ,EngineObjects[11]);
		XAttribute A13 = new XAttribute("E_13" ,EngineObjects[12]);
		XAttribute B1 = new XAttribute("EC_1" ,EngineObjectsCondition[0]);
		XAttribute B2 = new XAttribute("EC_2" ,EngineObjectsCondition[1]);
		XAttribute B3 = new XAttribute("EC_3" ,EngineObjectsCondition[2]);
		XAttribute B4 = new XAttribute("EC_4" ,EngineObjectsCondition[3]);
		XAttribute B5 = new XAttribute("EC_5" ,EngineObjectsCondition[4]);
		XAttribute B6 = new XAttribute("EC_6" ,EngineObjectsCondition[5]);
		XAttribute B7 = new XAttribute("EC_7" ,EngineObjectsCondition[6]);
		XAttribute B8 = new XAttribute("EC_8" ,EngineObjectsCondition[7]);
		XAttribute B9 = new XAttribute("EC_9" ,EngineObjectsCondition[8]);
		XAttribute B10 = new XAttribute("EC_10" ,EngineObjectsCondition[9]);
		XAttribute B11 = new XAttribute("EC_11" ,EngineObjectsCondition[10]);
		XAttribute B12 = new XAttribute("EC_12" ,EngineObjectsCondition[11]);
		XAttribute B13 = new XAttribute("EC_13" ,EngineObjectsCondition[12]);
		XAttribute BrakeWater = new XAttribute("BrakeWater" ,EngineBrakeWater);
		XAttribute AntiFreeze = new XAttribute("AntiFreeze" ,EngineAntiFreeze);
		XAttribute Oil = new XAttribute("Oil" ,EngineOil);

		// Load finds these by name, so adding or moving an attribute here only needs the matching
		// read in Load.
		XElement Engine = new XElement ("Engine_1",A1,A2,A3,A4,A5,A6,A7,A8,A9,A10,A11,A12,A13,B1,B2,B3,B4,B5,B6,B7,B8,B9,B10,B11,B12,B13,BrakeWater,AntiFreeze,Oil);
		return Engine;
	}
}
