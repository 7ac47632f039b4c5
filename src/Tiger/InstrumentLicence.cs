/*
 * Reads and writes licence text made of key=value lines. The text is tied to an instrument serial
 * number and checked with a salted hash over every line except the Hash line. Load parses the text
 * and stores the holder, name, creation date and a list of Feature objects. It rejects the text if
 * the serial differs from the expected one, or if the hash, serial or creation date is wrong or
 * missing. FeatureEnabled and SetFeature search that list by id. Serialize writes the text back
 * with a fresh hash, and SerializeAndWrap embeds that text in an XML fragment.
 */
using System;
using System.Collections;
using System.IO;
using log4net;
using T1Lib;

namespace Tiger
{
	public class InstrumentLicence
	{
		private static readonly ILog log = LogManager.GetLogger(typeof(InstrumentLicence));

		private string _LicenceHolder;
		private string _LicenceHoldersName;
		private string _UserId;
		private string _WhenCreated;
		/// <summary>
		/// Serialize and Load share this salt, and they must use the same value or a written
		/// licence will not verify.
		/// </summary>
		private static string _Salt = "de3t5";

		public ArrayList Features;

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

		/// <summary>
		/// This holds once Load has finished and stored a serial equal to the one passed in. After
		/// a failed Load the holder stays blank, while _UserId keeps the value that was passed.
		/// </summary>
		public bool Valid()
		{
			return (_UserId == _LicenceHolder);
		}

		/// <summary>
		/// Load data from a file and verify it against its hash
		/// </summary>
		/// <param name="userId">serial number of the instrument</param>
		/// <param name="fileName">file to load from</param>
		public void LoadFromFile(string userId, string fileName)
		{
			// Clearing first means a file that cannot be opened or read leaves an empty licence,
			// and that error is swallowed here. Parse errors are handled inside Load.
			Clear();
			try
			{
				StreamReader sr = new StreamReader(fileName);
				string data = sr.ReadToEnd();
				sr.Close();
				Load(userId, data);
			}
			catch
			{
			}
		}

		public void Clear()
		{
			_WhenCreated = "";
			_LicenceHolder = "";
			_LicenceHoldersName = "";
			_UserId = "";
			Features = new ArrayList();
		}


		/// <summary>
		/// Load data from licence string and verify it against its hash
		/// </summary>
		/// <param name="userId">serial number of the instrument</param>
		/// <param name="licenceData">licence data</param>
		public void Load(string userId, string licenceData)
		{
			Clear();
			_UserId = userId;
			string createdBy = "";
			string licenceHoldersName = "";
			string whenCreated = "";
			string md5Hash = "";

			try
			{
				// Lines are split on LF only. The Trim below drops a trailing CR, so a CRLF file
				// hashes the same as an LF file.
				string[] lines = licenceData.Split("\n".ToCharArray());
				int lineCount = 0;
				string md5In ="";
				foreach(string l in lines)
				{
					string line = l.Trim("\r\n".ToCharArray());
					lineCount++;
					// The hash input is rebuilt from every line except the Hash line, each ended
					// with "\n". This reproduces exactly the text Serialize hashed before it
					// appended its Hash line.
					if(!line.StartsWith("Hash="))
					{
						md5In += line + "\n";
					}
					// Only lines with exactly one "=" are read, so a value that contains "=" is
					// skipped silently.
					string[] fields = line.Split("=".ToCharArray());
					if(fields.Length == 2)
					{
						switch(fields[0])
						{
							case "LicenceHolder":
							case "SerialNo":
							{
								createdBy = fields[1];
								// A serial that belongs to another instrument aborts the whole
								// load.
								if(createdBy != _UserId)
								{
									log.Error("License file " + createdBy + " does not belong to " + _UserId);
									throw new Exception("The license file does not belong to the registered user (" + _UserId + ")");
								}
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
								// The format is id|name|enabled[|expiry], and only "1" means
								// enabled. For example, "SV|Service|1" gives an enabled SV feature
								// with the default expiry.
								string[] featureValues = fields[1].Split("|".ToCharArray());
								if(featureValues.Length < 3)
								{
									log.Error("Invalid feature definition " + fields[1]);
									throw new Exception("Invalid feature definition");
								}
								Feature feature = new Feature(featureValues[0]);
								feature.name = featureValues[1];
								feature.enabled = (featureValues[2] == "1")?true:false;
								if(featureValues.Length > 3)
								{
									// DateTime.Parse uses the current culture. It throws on text
									// it cannot read, and the catch below then discards the whole
									// licence.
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
								// The hash is computed from the lines read so far. Serialize
								// writes Hash as the last line, so there it covers all the
								// content.
								md5Hash = Crypt.Hash(md5In, _Salt);
								if(md5Hash == fields[1])
								{
									// The licence file is ok
									break;
								}
								else
								{
									log.Error("Invalid feature file - MD5 does not match");
									throw new Exception("Invalid licence file");
								}
							}
					 	}
					}
				}
				
				// These checks run after the loop, so each required entry may appear on any line.
				// The holder fields are assigned only after all the checks pass.
				if(md5Hash == "")
				{
					log.Error("Invalid feature file - MD5 missing");
					throw new Exception("Missing Hash");
				}

				if(createdBy == "")
				{
					log.Error("Invalid feature file - serial number missing");
					throw new Exception("Missing Serial No");
				}

				if(whenCreated == "")
				{
					log.Error("Invalid feature file - creating date missing");
					throw new Exception("Missing creation date");
				}

				_LicenceHolder = createdBy;
				_LicenceHoldersName = licenceHoldersName;
				_WhenCreated = whenCreated;
			}
			catch (Exception e)
			{
				// After any failure Features is empty and the holder, name and date keep the
				// blanks set by Clear, so FeatureEnabled returns false for every id.
				log.Error("Exception processing feature file", e);
				Features.Clear(); // reset to nothing
			}
		}
		
		/// <summary>
		/// The first feature whose id matches decides the result, and an id that is not present
		/// counts as disabled.
		/// </summary>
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

		/// <summary>
		/// Feature id's that are accessed inside the application.
		/// </summary>
		public enum FeatureId
		{
			/// <summary>
			/// FeatureEnabled(FeatureId) matches features by these names as text, so each name must
			/// equal a feature id exactly as spelled in the licence.
			/// </summary>
			FY, LO, SV, HS, DL, SY, SL, ML, TS,
			M0, M1, M2, M3, M4,
			Datalogging, Health_and_Safety, HAndS, ProHAndS,
			Sample, Industrial, Retail, Tactical, STEL
		}

		public bool FeatureEnabled(FeatureId featureId)
		{
			if(Features != null)
			{
				foreach(Feature f in Features)
				{
					// For example, FeatureId.SV becomes "SV", and the comparison is
					// case-sensitive.
					if(f.id == featureId.ToString())
						return f.Enabled();
				}
			}
			return false;
		}

		public string Serialize()
		{
			string retVal = "";
			// Written under the SerialNo key, which Load accepts as the holder serial.
			retVal += "SerialNo=" + _UserId + "\n";
			// Clear sets _WhenCreated to "", so this branch runs only on an object that has never
			// been cleared or loaded, and then it stamps the current local time.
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
					// Feature lines carry three fields and no expiry. Reading this text back gives
					// each feature the default expiry from the day it is read, and the flag
					// written comes from f.Enabled().
					retVal += "Feature=" + f.id + "|" + f.name + "|" + ((f.Enabled())? "1" : "0") + "\n";
				}
			}
			// The hash input is every line above, each ending in "\n". The Hash line itself gets
			// no newline, which matches how Load rebuilds the input.
			string md5 = Crypt.Hash(retVal, _Salt);
			retVal += "Hash=" + md5;
			return retVal;

		}

		public string SerializeAndWrap()
		{
			string retVal = "";

			retVal += "<licence>";
			retVal += "<serialNo>" + _UserId + "</serialNo>";
			retVal += "<file><![CDATA[" + Serialize() + "]]></file>";
			retVal += "</licence>";

			return retVal;
		}
	}
}
