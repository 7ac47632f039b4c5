/*
 * Holds a software licence stored as key=value text protected by a salted hash, and answers
 * whether named features are enabled. Load parses the text into a holder, name, creation date and
 * Feature objects. It sets the valid flag only when the hash matches and both the holder and date
 * are present. Unlike the instrument licence, it does not compare the holder with the id passed
 * in. Create builds a default licence with three features and writes it to a file through
 * Serialize, whose output Load accepts.
 */
using System;
using System.IO;
using System.Collections;

using T1Lib;
using log4net;

namespace Tiger
{
	/// <summary> Access to the softare license. Used to turn features on & off.</summary>
	public class SoftwareLicence
	{
		#region Variables

		private static readonly ILog log = LogManager.GetLogger(typeof(SoftwareLicence));

		private string _LicenceHolder;
		private string _LicenceHoldersName;
		private string _UserId;
		private string _WhenCreated;
		/// <summary>
		/// Serialize and Load must use the same salt, or written licences fail the hash check.
		/// </summary>
		private static string _Salt = "de3t5";

		public ArrayList Features;

		/// <summary>
		/// This is set only at the end of a successful Load, and every load attempt clears it
		/// first.
		/// </summary>
		private bool _valid = false;

		public  string LicenceHolder
		{
			get{ return _LicenceHolder; }
		}

		public  string LicenceHoldersName
		{
			get{ return _LicenceHoldersName; }
		}

		public  string WhenCreated
		{
			get
			{
				if(_WhenCreated == null)
					return "";
				return _WhenCreated;
			}
		}

		#endregion // Variables

		/// <summary>is this a valid license?</summary>
		public bool Valid()
		{
			return _valid;
		}

		/// <summary>Load data from a file and verify it against its hash</summary>
		/// <param name="userId">user id to be written into license file</param>
		/// <param name="fileName">file to load from</param>
		public void LoadFromFile(string userId, string fileName)
		{
			try
			{
				// The flag is reset before the file is opened, so a missing or unreadable file
				// leaves the licence invalid and the error is swallowed. Features and holder
				// fields from an earlier load stay as they were.
				_valid = false;
				StreamReader sr = new StreamReader(fileName);
				string data = sr.ReadToEnd();
				sr.Close();
				Load(userId, data);
			}
			catch
			{
			}
		}

		/// <summary>create a license</summary>
		///  <param name="userId">user id to create license for</param>
		///  <param name="name">name to create license for</param>
		public void Create(string userId, string name)
		{
			// The holder is the user id itself, and the date is local time formatted in the
			// current culture.
			_UserId = userId;
			_LicenceHolder = _UserId;
			_LicenceHoldersName = name;
			_WhenCreated = DateTime.Now.ToString();

			Features = new ArrayList();
			Feature feature = new Feature("FY");
			feature.name = "Factory";
			feature.enabled = true;
			// Each default feature expires six months from now, in UTC.
			feature.ExpiryDate = DateTime.UtcNow.AddMonths(6);
			Features.Add(feature);

			feature = new Feature("LO");
			feature.name = "Logo";
			feature.enabled = true;
			feature.ExpiryDate = DateTime.UtcNow.AddMonths(6);
			Features.Add(feature);

			feature = new Feature("SV");
			feature.name = "Service";
			feature.enabled = true;
			feature.ExpiryDate = DateTime.UtcNow.AddMonths(6);
			Features.Add(feature);

			string s = Serialize();
			// The path is relative, so the file is written in the process's working directory, and
			// StreamWriter replaces any existing file.
			StreamWriter sw = new StreamWriter("licence.isu");
			sw.Write(s);
			sw.Close();
		}

		/// <summary>Load data from licence string and verify it against its hash</summary>
		/// <param name="userId">user id to be written into license file</param>
		/// <param name="licenceData">licence data</param>
		public void Load(string userId, string licenceData)
		{
			_valid = false;
			_UserId = userId;
			string createdBy = "";
			string licenceHoldersName = "";
			string whenCreated = "";
			string md5Hash = "";
			// A fresh list is made on every call, so features from an earlier load never mix in.
			Features = new ArrayList();

			try
			{
				string[] lines = licenceData.Split("\n".ToCharArray());
				int lineCount = 0;
				string md5In ="";
				foreach(string l in lines)
				{
					string line = l.Trim("\r\n".ToCharArray());
					lineCount++;
					// Same hash input rule as Serialize: every line except the Hash line, each
					// followed by "\n".
					if(!line.StartsWith("Hash="))
					{
						md5In += line + "\n";
					}
					// Lines whose value contains "=" split into more than two parts and are
					// skipped.
					string[] fields = line.Split("=".ToCharArray());
					if(fields.Length == 2)
					{
						switch(fields[0])
						{
							// LicenceHolder and SerialNo both set the holder, and whichever is
							// read last wins. Neither is checked against userId.
							case "LicenceHolder":
								{
									createdBy = fields[1];
								}
								break;

							case "SerialNo":
								{
									createdBy = fields[1];
								}
								break;

							case "LicenceHoldersName":
								{
									licenceHoldersName = fields[1];
								}
								break;

							case "WhenCreated":
								{
									whenCreated = fields[1];
								}
								break;

							case "Feature":
								{
									string[] featureValues = fields[1].Split("|".ToCharArray());
									if(featureValues.Length < 3)
									{
										log.Error("Invalid feature" + fields[1]);
										throw new Exception("Invalid feature definition");
									}
									Feature feature = new Feature(featureValues[0]);
									feature.name = featureValues[1];
									// Only "1" enables the feature; any other text disables it.
									feature.enabled = (featureValues[2] == "1")?true:false;
									if(featureValues.Length > 3)
									{
										// The date is parsed in the current culture, which matches
										// the ToString that Serialize uses. A parse failure
										// rejects the whole licence through the catch below.
										feature.ExpiryDate = DateTime.Parse(featureValues[3]);
									}
									else
									{
										// If the expiry date is missing default to three years expiry from today
										feature.ExpiryDate = DateTime.UtcNow.AddMonths(36);
									}

									Features.Add(feature);
								}
								break;

							case "Hash":
								{
									// The hash is computed from the lines read before this one.
									// Serialize always writes Hash last, so there it covers all
									// the content.
									md5Hash = Crypt.Hash(md5In, _Salt);
									if(md5Hash == fields[1])
									{
										// The licence file is ok
										break;
									}
									else
									{ 
										log.Error("Invalid feature - md5 not match");
										throw new Exception("Invalid license file");
									}
								}
						}
					}
				}
			
				// The required entries are checked after all lines are read, so their order does
				// not matter. The only exception is that Hash must follow the lines it covers.
				if(md5Hash == "")
				{
					
					throw new Exception("Missing Hash");
				}

				if(createdBy == "")
				{
					throw new Exception("Missing IRN");
				}

				if(whenCreated == "")
				{
					throw new Exception("Missing creation date");
				}

				_LicenceHolder = createdBy;
				_LicenceHoldersName = licenceHoldersName;
				_WhenCreated = whenCreated;
				_valid = true;
			}
			catch (Exception e)
			{
				log.Error("Exception processing feature file ", e);
				// After a failure Features is empty and _valid is false. The holder, name and date
				// keep any values from an earlier successful load.
				Features.Clear(); // reset to nothing
			}
		}
		
		public bool FeatureEnabled(string featureId)
		{
			if(Features != null)
			{
				foreach(Feature f in Features)
				{
					if(f.id == featureId)
						return f.Enabled();
				}
			}
			return false;
		}

		/// <summary>
		/// Only an existing feature is changed; an unknown id is ignored rather than added.
		/// </summary>
		public void SetFeature(string featureId, bool enabled, DateTime expiryDateUtc)
		{
			if(Features != null)
			{
				foreach(Feature f in Features)
				{
					if(f.id == featureId)
					{
						f.Set(enabled, expiryDateUtc);
						return;
					}
				}
			}
		}

		public enum FeatureId
		{
			/// <summary>
			/// FeatureEnabled(FeatureId) compares these names as text, so each must equal a feature
			/// id exactly.
			/// </summary>
			FY, LO, SV,
			Incorrect_Model_Code, InstrumentWrites, FieldService, CIT_Copy_Gas_Table_OFF,
			SingleGas, IRN_Feature_Management, LEVEL
		}

		public bool FeatureEnabled(FeatureId featureId)
		{
			if(Features != null)
			{
				foreach(Feature f in Features)
				{
					if(f.id == featureId.ToString())
						return f.Enabled();
				}
			}
			return false;
		}

		public string Serialize()
		{
			string retVal = "";
			// The holder is taken from _UserId, so the id passed to the last Load or Create is
			// what gets written.
			retVal += "LicenceHolder=" + _UserId + "\n";
			retVal += "LicenceHoldersName=" + _LicenceHoldersName + "\n";
			if(_WhenCreated == null)
			{
				retVal += "WhenCreated=" + DateTime.Now.ToString() + "\n";
			} 
			else
			{
				retVal += "WhenCreated=" + _WhenCreated + "\n";
			}

			if(Features != null)
			{
				foreach(Feature f in Features)
				{
					// Each line carries four fields, including the expiry that Load reads back.
					// The flag written comes from f.Enabled() rather than the stored field.
					retVal += "Feature=" + f.id + "|" + f.name + "|" + ((f.Enabled())? "1" : "0")+ "|" + f.ExpiryDate.ToString() + "\n";
				}
			}
			// The hash covers every line above, each ending in "\n". The Hash line gets no
			// trailing newline, which matches how Load rebuilds its hash input.
			string md5 = Crypt.Hash(retVal, _Salt);
			retVal += "Hash=" + md5;
			Console.WriteLine("file: " + retVal);
			return retVal;
		}

		public string SerializeAndWrap()
		{
			string retVal = "";

			retVal += "<licence>";
			retVal += "<serialNo>" + _UserId + "</serialNo>";
			// The Serialize output is placed inside CDATA, so its "=" and "|" characters need no
			// XML escaping.
			retVal += "<file><![CDATA[" + Serialize() + "]]></file>";
			retVal += "</licence>";

			return retVal;
		}
	}
}
