using System;
using System.IO;
using System.Xml;

namespace ADDTimer
{
	enum unitsOfTime{seconds, minutes};

	/// <summary>Class to hold the ADD Timer settings.</summary>
	class ADDTimerSettings
	{
		#region Private Member Variables
		string mMessage;
		int mDuration;

		string mFile;
		bool mAutoStart;

		bool mErrorExists;
		string mErrorString;

		bool mSpeak;

		/// <summary>
		/// Records the step in progress, so a failure can report which setting it was reading or
		/// writing.
		/// </summary>
		string mCurrentStep;

		#endregion

		#region Construction/Destruction

		/// <summary>Default constructor, which sets members to default values.</summary>
		public ADDTimerSettings()
		{
			mMessage = "Times Up!";
			mDuration = 60;
			mAutoStart = false;
			mErrorExists = false;
			mErrorString = String.Empty;
			mSpeak = false;
			mCurrentStep = "construction";
		}

		#endregion

		#region Public Member Variables

		public string message
		{
			get {return mMessage;}
			set 
			{
				// An empty message is replaced by a default so the timer always has text to show.
				if (value.Length <= 0)
				{
					mMessage = "Times up.";
				}
				else if (value.Length > 256)
				{
					mMessage = value.Remove(256);
				}
				else
				{
					mMessage = value;
				}
			}
		}

		public int duration
		{
			get
			{
				return mDuration;
			}
			set
			{
				int answer = 0;

				answer = Math.Abs(value);
				
				// A value of 90000 is stored as 86400 and -120 as 120, so the duration stays
				// between 0 and one day in seconds. Math.Abs throws OverflowException for
				// Int32.MinValue.
				if (answer < 86400)
				{
					mDuration = answer;
				}
				else
				{
					mDuration = 86400;
				}
			}
		}

		public bool autostart
		{
			get
			{
				return mAutoStart;
			}
			set
			{
				mAutoStart = value;
			}
		}

		public string settingsFile
		{
			get
			{
				return mFile;
			}
			set
			{
				mFile = value;
			}
		}

		public bool errorExists
		{
			get
			{
				return mErrorExists;
			}
		}

		public string errorString
		{
			get
			{
				return mErrorString;
			}
		}

		public string doneText
		{
			get {return "Done";}
		}

		public string resetText
		{
			get {return "R";}
		}

		public string startText
		{
			get {return "Start";}
		}

		public string stopText
		{
			get {return "Stop";}
		}

		public string title
		{
			get {return "Timer: ";}
		}

		public bool speechEnabled
		{
			get { return mSpeak; }
			set { mSpeak = value; }
		}
		#endregion

		#region Public Methods
		/// <summary>Method to open the xml settings file and read it into this class.</summary>
		/// <remarks>The file should be sanitized on creation, but that's not guaranteed, so
		/// it is reparsed for data validty. If that fails, a TimerSettingsReadException is thrown
		/// naming the step that failed.</remarks>
		public void readFile()
		{
			XmlReaderSettings rSettings = new XmlReaderSettings();
			rSettings.CheckCharacters = true;
			rSettings.CloseInput = true;
			
			try
			{
				// Each step is set before its work starts, so the FailedSetting of a wrapped
				// exception names the stage that threw.
				mCurrentStep = "ReadOpen";
				using (XmlReader rXML = XmlReader.Create(mFile, rSettings))
				{
					//Local Variables
					int answer = 0;
					bool auto = false;
					bool speech = false;
					bool parsable = true;
					//End Local Variables

					string workString = String.Empty;
				
					// ReadStartElement moves past the XML declaration and whitespace to the
					// content, so the reader only needs to be started here.
					rXML.Read(); //Dummy read to get this started.
					rXML.ReadStartElement("ADDtimerSettings");

					// Elements are read in a fixed order (message, duration, autostart, speak). A
					// file with a different order fails with an XmlException.
					mCurrentStep = "ReadMessage";
					rXML.ReadStartElement("message");
					// The message and duration are written to the fields directly, so the length
					// and range rules of the property setters do not apply to values read from the
					// file.
					mMessage = rXML.ReadString();
					rXML.ReadEndElement();

					mCurrentStep = "ReadDuration";
					rXML.ReadStartElement("duration");
					workString = rXML.ReadString();
					// A value such as "-30" parses and is stored as 30.
					parsable = Int32.TryParse(workString, out answer);

					if (parsable)
					{
						mDuration = Math.Abs(answer);
					}
					else
					{
						TimerSettingsReadException exc = new TimerSettingsReadException("Invalid duration specified in file " + mFile);
						exc.FailedSetting = mCurrentStep;
						throw exc;
					}
					parsable = true;
					workString = String.Empty;
					rXML.ReadEndElement();

					mCurrentStep = "ReadAutostart";
					rXML.ReadStartElement("autostart");
					workString = rXML.ReadString();
					// Boolean.TryParse ignores case, so the lowercase "true" or "false" written by
					// XmlConvert reads back correctly.
					parsable = Boolean.TryParse(workString, out auto);

					if (parsable)
					{
						mAutoStart = auto;
					}
					else
					{
						TimerSettingsReadException exc = new TimerSettingsReadException("Autostart is not specified as true or false in file " + Environment.NewLine + mFile);
						exc.FailedSetting = mCurrentStep;
						// Settings read before this point stay loaded when the exception leaves
						// the method.
						mAutoStart = false; //Set to default before exit

						throw exc;
					}
					rXML.ReadEndElement();

					mCurrentStep = "ReadSpeak";
					rXML.ReadStartElement("speak");
					workString = rXML.ReadString();
					parsable = Boolean.TryParse(workString, out speech);

					if (parsable)
					{
						mSpeak = speech;
					}
					else
					{
						TimerSettingsReadException exc = new TimerSettingsReadException("Speak is not specified as true or false in file " + Environment.NewLine + mFile);
						exc.FailedSetting = mCurrentStep;
						mSpeak = false; //Set to default before exit

						throw exc;
					}

					// Reads the end tag of speak, where ReadString stopped. The root element's end
					// tag is left unread, as the reader is closed next.
					mCurrentStep = "ReadClose";
					rXML.ReadEndElement();

				} //End Read XMl
			}
			catch (XmlException exc)
			{
				TimerSettingsReadException exc1 = new TimerSettingsReadException("XML Problem! " + exc.Message);
				exc1.FailedSetting = mCurrentStep;
				throw exc1;
			}
			catch (UnauthorizedAccessException exc)
			{
				TimerSettingsReadException exc1 = new TimerSettingsReadException("Access Denied! " + exc.Message);
				exc1.FailedSetting = mCurrentStep;
				throw exc1;
			}
			catch (InvalidOperationException exc) //Thrown if file does not match specification
			{
				TimerSettingsReadException exc1 = new TimerSettingsReadException(exc.Message);
				exc1.FailedSetting = mCurrentStep;
				throw exc1;
			}
			catch (FileNotFoundException)
			{
				TimerSettingsReadException exc = new TimerSettingsReadException("The " + mFile + " settings file was not found!");
				exc.FailedSetting = mCurrentStep;
				throw exc;
			}
			catch (DirectoryNotFoundException)
			{
				TimerSettingsReadException exc = new TimerSettingsReadException("The " + mFile + " settings file was not found!");
				exc.FailedSetting = mCurrentStep;
				throw exc;
			}
			catch (FormatException exc)
			{
				TimerSettingsReadException exc1 = new TimerSettingsReadException("Formatting Problem! " + exc.Message);
				exc1.FailedSetting = mCurrentStep;
				throw exc1;
			}
		}

		/// <summary>Write the class in C# to an xml file.</summary>
		public void writeFile()
		{
			XmlWriterSettings wSettings = new XmlWriterSettings();
			wSettings.Indent = true;
			wSettings.IndentChars = "  ";
			wSettings.CloseOutput = true;
			// A new write clears the error of an earlier one.
			mErrorExists = false;
			mErrorString = String.Empty;
		
			try
			{
				mCurrentStep = "WriteOpen";
				using (XmlWriter wXML = XmlWriter.Create(mFile, wSettings))
				{
					wXML.WriteStartElement("ADDtimerSettings");

					mCurrentStep = "WriteMessage";
					wXML.WriteComment("Message for timer to display");
					wXML.WriteElementString("message", mMessage);

					mCurrentStep = "WriteDuration";
					wXML.WriteComment("Duration in seconds");
					// XmlConvert writes culture-independent text, so readFile's parsing gets the
					// same digits and the same true or false on any locale.
					wXML.WriteElementString("duration", XmlConvert.ToString(mDuration));

					mCurrentStep = "WriteAutostart";
					wXML.WriteComment("Set to true if you want the timer to start when envoked. False for no.");
					wXML.WriteElementString("autostart", XmlConvert.ToString(mAutoStart));

					mCurrentStep = "WriteSpeak";
					wXML.WriteComment("Set to true if you want the message spoken through text to speech. False for no.");
					wXML.WriteElementString("speak", XmlConvert.ToString(mSpeak));

					// The root element is closed before the flush, so the file on disk is complete
					// when the writer is disposed.
					wXML.WriteEndElement();
					mCurrentStep = "WriteClose";
					wXML.Flush();
				} //End Write XML
			}
			catch (XmlException exc)
			{
				TimerSettingsWriteException exc1 = new TimerSettingsWriteException(exc.Message);
				exc1.FailedSetting = mCurrentStep;
				throw exc1;
			}
			catch (UnauthorizedAccessException ex)
			{
				mErrorExists = true;
				mErrorString = ex.Message;	
			}
			catch (InvalidOperationException ex) //Thrown if file does not match speciciation
			{
				mErrorExists = true;
				mErrorString = ex.Message;	
			}
			catch (ArgumentException ex) //Thrown if file name is zero lengt
			{
				mErrorExists = true;
				mErrorString = ex.Message;	
			}
			catch (FileNotFoundException ex)
			{
				mErrorExists = true;
				mErrorString = ex.Message;
			}
			catch (DirectoryNotFoundException ex)
			{
				mErrorExists = true;
				mErrorString = ex.Message;
			}
		} //End write file
		#endregion
	}

	/// <summary>Thrown by readFile, with FailedSetting naming the step that failed.</summary>
	class TimerSettingsReadException : Exception
	{
		string mFailedSetting;

		public TimerSettingsReadException(string message) : base(message)
		{
		}

		public string FailedSetting
		{
			get {return mFailedSetting;}
			set {mFailedSetting = value;}
		}
	}

	/// <summary>Thrown by writeFile, with FailedSetting naming the step that failed.</summary>
	class TimerSettingsWriteException : Exception
	{
		string mFailedSetting;

		public TimerSettingsWriteException(string message) : base(message)
		{
		}

		public string FailedSetting
		{
			get {return mFailedSetting;}
			set {mFailedSetting = value;}
		}
	}
}
