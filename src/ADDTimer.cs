/*
 * Runs a desktop countdown timer driven by settings files with the .atf extension. With no
 * command-line argument, Program opens frmConfig, where the user sets a message, duration,
 * auto-start and speech, writes them through ADDTimerSettings, and can then save a Windows
 * shortcut that starts this same executable with the file path as its argument. With an argument,
 * Program opens frmMain, which reads that file, counts down once per second, repaints the clock on
 * a faster timer, and at zero shows (and optionally speaks) the message until the user resets.
 * Resources is the generated accessor for the assembly's embedded resources.
 */
using ADDTimer.Properties;
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Speech.Synthesis;
using IWshRuntimeLibrary;

#region Program 
namespace ADDTimer
{
    /// <summary>
    /// Entry point that picks one of the two forms from the command line.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// Windows Forms and the COM shell object used for shortcuts both need a single-threaded
        /// apartment on the UI thread.
        /// </summary>
        [STAThread]
        static void Main()
        { 
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // A shortcut made by frmConfig passes the .atf path as an argument, so launching
            // through it always lands in frmMain, while launching the bare executable lands in
            // frmConfig.
            if (checkForNoArgs())
            {
                Application.Run(new frmConfig()); // Display the form to create the configuration .atf file
            }
            else { Application.Run(new frmMain()); } // Start the timer                     
        }
        /// <summary>
        /// Returns true when the process got no user arguments.
        /// </summary>
        private static bool checkForNoArgs()
        {
            bool answer = false;
            // Element 0 of GetCommandLineArgs is the executable itself, so a length of 1 means no
            // user arguments and the configuration form is shown.
            string[] arguments = System.Environment.GetCommandLineArgs();
            if (arguments.Length <= 1)
            {
                answer = true;
            }
            return answer; 
        }
    }
}
#endregion Program
#region Main form code
namespace ADDTimer
{
    /// <summary>
    /// This is where the timer appears to the user.
    /// </summary>
    public class frmMain : System.Windows.Forms.Form
    { // begin frmMain class

        #region Class instance variables 
        /// <summary>
        /// Designer container; InitializeComponent here adds nothing to it, so Dispose only
        /// disposes it when it is non-null.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Countdown clock: ticks once a second and decrements timerDuration.
        /// </summary>
        private System.Windows.Forms.Timer tmrMain;

        /// <summary>
        /// Display refresh: ticks every 150 ms and copies the remaining time (or the done text)
        /// into timeLeft, so the label is updated independently of the countdown.
        /// </summary>
        private System.Windows.Forms.Timer tmrPaint;

        private System.Windows.Forms.Label timeLeft;

        private System.Windows.Forms.Button startStop;

        private System.Windows.Forms.Button resetTimer;

        private System.Drawing.Font labelFont;

        private System.Drawing.Font startStopButtonFont ;

        /// <summary>
        /// Seconds still remaining; decremented by tmrMain and rendered by timeLeftString.
        /// </summary>
        private int timerDuration;

        /// <summary>
        /// The configured full duration in seconds, kept unchanged so timesUp and resetMainTimer
        /// can restore timerDuration from it.
        /// </summary>
        private int TimerTime;

        private string timerDoneText;

        /// <summary>
        /// Set by timesUp and cleared only by resetMainTimer; while set, tmrPaint shows
        /// settings.doneText instead of the clock.
        /// </summary>
        private bool waitingForReset;

        private ADDTimerSettings settings;
        
        /// <summary>
        /// Copy of settings.speechEnabled taken at construction; timesUp speaks only when it is
        /// true.
        /// </summary>
        private bool canSpeak;

        private SpeechSynthesizer timerVoice;
        
        private HelpProvider helpLauncher;

        #endregion Class instance variables

        #region System required methods
        /// <summary>
        /// Clean up any resources being used, overloaded.
        /// </summary>        
        protected override void Dispose(bool disposing) { if (disposing && (components != null)) { components.Dispose(); } base.Dispose(disposing); }        
        /// <summary>
        /// Required method for Designer support - do not modify the contents of this method with the code editor so it will initialize our
        /// form.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMain));
            this.SuspendLayout();
            // 
            // frmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(294, 117);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "frmMain";
            this.Text = "Timer";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmMain_FormClosing);
            this.Load += new System.EventHandler(this.frmMain_Load);
            this.ResumeLayout(false);

        }
        #endregion System required methods

        #region Constructor

        /// <summary>
        /// Initializes an instance of the <see cref="frmMain" /> class.
        /// </summary>
        public frmMain()
        { // start frmMain constructor
            #region Constructor variables
            // These window properties are set before InitializeComponent, which then applies its
            // own ClientSize, so the final size comes from InitializeComponent.
            Size = new System.Drawing.Size(300, 200);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.AllowDrop = false;
            this.AllowTransparency = true;
            this.MaximizeBox = false;
            #endregion Constructor variables

            #region Initialize Form and Settings            
            // The settings file path comes from the first command-line argument; readFile loads
            // message, duration, autostart and speech flags from it.
            InitializeComponent();
            try
            {
                settings = new ADDTimerSettings();
                settings.settingsFile = getSettingsFileArg();
                settings.readFile();
            }
            catch (TimerSettingsReadException ex)
            {
                // FailedSetting names the step of readFile that failed; each case shows the error
                // and puts a fallback into only the affected setting, so the form still starts
                // with usable values.
                switch (ex.FailedSetting)
                {
                    // No fallback is assigned here; the form continues with whatever values the
                    // settings object already holds.
                    case "ReadOpen":
                        MessageBox.Show(ex.Message, "Error Opening ATF File", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        break;
                    case "ReadMessage":
                        MessageBox.Show(ex.Message, "Error Reading Message From ATF File", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        settings.message = "Times up!";
                        break;
                    case "ReadDuration":
                        MessageBox.Show(ex.Message, "Error Reading Duration from ATF File", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        settings.duration = 60;
                        break;
                    case "ReadAutostart":
                        MessageBox.Show(ex.Message, "Error Reading If Timer Should Auto Start", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        settings.autostart = false;
                        break;
                    case "ReadSpeak":
                        MessageBox.Show(ex.Message, "Error Reading If Timer Should Speak The Message", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        settings.speechEnabled = false;
                        break;
                    // Any unrecognised step resets all four settings to the same fallbacks used by
                    // the individual cases: "Times up!", 60 seconds, no auto-start, no speech.
                    default:
                        MessageBox.Show(ex.Message, "Error Reading File", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        settings.message = "Times up!";
                        settings.duration = 60;
                        settings.autostart = false;
                        settings.speechEnabled = false;
                        break;

                }
            }          
            // Both the running count and its restore value start from the file's duration; e.g. a
            // duration of 300 shows "00:05:00" and resets back to 300.
            timerDuration =  settings.duration;
            
            timerDoneText = settings.message;
            TimerTime = timerDuration;
            canSpeak = settings.speechEnabled;

            // These fonts are assigned to the controls created below; layOutForm sizes the label
            // and buttons to fit them.
            labelFont = new Font(FontFamily.GenericSansSerif, 40F);
            startStopButtonFont = new Font(FontFamily.GenericSansSerif, 20F);
            //massive controls
            timeLeft = new Label();
            startStop = new Button();
            resetTimer = new Button();

            // extra large fonts to save user from headaches          
            timeLeft.Font = labelFont;
            startStop.Font = startStopButtonFont;
            resetTimer.Font = startStopButtonFont;
            this.Controls.Add(timeLeft);
            this.Controls.Add(startStop);
            this.Controls.Add(resetTimer);
            // F1 on any of the three controls opens the basicoperation.htm topic of the compiled
            // help file named here, resolved relative to the working directory.
            helpLauncher = new HelpProvider(); 
            helpLauncher.HelpNamespace = "ADDTimerHelp.chm";
            helpLauncher.SetHelpNavigator(timeLeft, HelpNavigator.Topic);
            helpLauncher.SetHelpNavigator(startStop, HelpNavigator.Topic);
            helpLauncher.SetHelpNavigator(resetTimer, HelpNavigator.Topic);         
            helpLauncher.SetHelpKeyword(timeLeft, "basicoperation.htm");
            helpLauncher.SetHelpKeyword(startStop, "basicoperation.htm");
            helpLauncher.SetHelpKeyword(resetTimer, "basicoperation.htm");
            tmrMain = new System.Windows.Forms.Timer();
            tmrPaint = new System.Windows.Forms.Timer();
            // tmrMain at 1000 ms makes each decrement of timerDuration one second; tmrPaint at 150
            // ms keeps the label within a fraction of a second of the count.
            tmrMain.Interval = 1000;
            tmrPaint.Interval = 150;
            // Neither timer runs yet; frmMain_Load decides whether tmrMain starts, based on
            // settings.autostart.
            tmrMain.Stop();
            timerVoice = new SpeechSynthesizer();
            // The window title is the settings title followed by the timer's message.
            this.Text = settings.title + timerDoneText;
            waitingForReset = false;
            // Positions the controls using the form width as it stands after InitializeComponent.
            layOutForm();
            #endregion Initialize Form and Settings
        } // End frmMain constructor
        #endregion Constructor
        #region GUI events

        /// <summary>
        /// Wires the event handlers and sets the starting state once the form loads, after the
        /// constructor has read the settings.
        /// </summary>
        private void frmMain_Load(object sender, EventArgs e)
        {
            tmrMain.Tick += new EventHandler(tmrMain_Tick);
            tmrPaint.Tick += new EventHandler(tmrPaint_Tick);
            startStop.Click += new EventHandler(startStop_Click);
            resetTimer.Click += new EventHandler(resetTimer_Click);
            timeLeft.TextAlign = ContentAlignment.MiddleCenter;
            startStop.Text = settings.startText;
            resetTimer.Text = settings.resetText;
            timeLeft.Text = timeLeftString();
            // The paint timer always runs, even when the countdown starts paused, so the label is
            // live from the start.
            tmrPaint.Enabled = true;
            // With autostart the countdown begins immediately and the button offers Stop;
            // otherwise it waits and offers Start.
            if (settings.autostart)
            {
                tmrMain.Enabled = true;
                startStop.Text = settings.stopText;
            }
            else
            {
                tmrMain.Enabled = false;
                startStop.Text = settings.startText;
            }
            startStop.Focus(); // so the user can begin rapid strokes immediately
        }

        /// <summary>
        /// Redraws the label every 150 ms: the done text while waiting for a reset, otherwise the
        /// remaining time.
        /// </summary>
        private void tmrPaint_Tick(object sender, EventArgs e)
        {
            if (waitingForReset)
            {
                timeLeft.Text = settings.doneText;
            }
            else
            {
                timeLeft.Text = timeLeftString();
            }
            
        }

        /// <summary>
        /// Counts down one second per tick; reaching zero does not trigger timesUp on the same
        /// tick.
        /// </summary>
        private void tmrMain_Tick(object sender, EventArgs e)
        {
            // timesUp fires on the tick after the count reaches 0, e.g. with 2 seconds left: tick
            // → 1, tick → 0, tick → timesUp, so the clock shows 00:00:00 for about one second
            // first.
            if (timerDuration <= 0)
            {
                timesUp();
            }
            else
            {
                timerDuration--;
            }
        }

        private void resetTimer_Click(object sender, EventArgs e)
        {
            resetMainTimer();
        }

        /// <summary>
        /// Toggles the countdown between running and paused and updates the button caption to
        /// match.
        /// </summary>
        private void startStop_Click(object sender, EventArgs e)
        {
            // Only toggles while there is time left; at zero the countdown is forced off and the
            // label is set to all zeros.
            if (timerDuration > 0)
            {
                tmrMain.Enabled = !tmrMain.Enabled;
                if (tmrMain.Enabled)
                {
                    startStop.Text = settings.stopText;
                }
                else { startStop.Text = settings.startText; }
            }
            else
            {
                tmrMain.Enabled = false;
                timeLeft.Text = "00:00:00";
            }
        }

        /// <summary>
        /// Stops both timers before clearing settings, since their tick handlers read settings and
        /// would otherwise run against a null reference.
        /// </summary>
        private void frmMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            tmrPaint.Enabled = false;
            tmrMain.Enabled = false;
            settings = null;
        }
        #endregion GUI events
        #region General Methods
        /// <summary>
        /// Ends a run: stops the countdown, switches the display to the done text, and restores the
        /// full duration so Start can run the timer again.
        /// </summary>
        private void timesUp()
        {
            tmrMain.Enabled = false;
            waitingForReset = true;
            startStop.Text = settings.startText;
            // timerDuration is restored here, but waitingForReset stays true until resetMainTimer
            // runs, so tmrPaint keeps showing the done text.
            timerDuration = TimerTime;
            timeLeft.Text = settings.doneText;
            if (canSpeak)
            {
                // Speak is synchronous, so the message box below appears only after the spoken
                // message finishes.
                timerVoice.Speak(timerDoneText);
            }
            // This modal box holds the UI thread until dismissed; tmrPaint ticks are not processed
            // meanwhile.
            MessageBox.Show(timerDoneText, "Timer", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

        }

        /// <summary>
        /// Places the time label above two buttons that share the width of the form.
        /// </summary>
        private void layOutForm()
        {
            timeLeft.Size = new Size(275, 64);
            timeLeft.Location = new Point(10, 5);
            // The Start/Stop button takes 60% of the form width; e.g. with Width 300 it is 180
            // pixels wide at x = 5.
            startStop.Size = new Size(Convert.ToInt16(this.Width * 0.6), 45);
            startStop.Location = new Point(5, 70);
            // The reset button fills what is left minus 20 pixels of margin and sits 5 pixels to
            // the right of Start/Stop; with Width 300 it is 100 wide at x = 190.
            resetTimer.Size = new Size(this.Width - startStop.Width - 20, 45);
            resetTimer.Location = new Point(startStop.Left + startStop.Width + 5, startStop.Top);
        }

        /// <summary>
        /// Formats the remaining seconds as a TimeSpan string, e.g. 90 → "00:01:30" and 3661 →
        /// "01:01:01"; 86400 or more gains a day part, e.g. "1.00:00:00".
        /// </summary>
        private string timeLeftString()
        {
            return new TimeSpan(0, 0, timerDuration).ToString();
        }

        /// <summary>
        /// Returns the first user argument as the settings file path.
        /// </summary>
        private string getSettingsFileArg()
        {
            string theArg = string.Empty;
            string[] arguments = System.Environment.GetCommandLineArgs();
            if (arguments.Length > 1 | arguments.Length < short.MaxValue)
            {
                // frmMain is only created after checkForNoArgs finds more than one argument, so
                // index 1 is the first user-supplied argument, which a shortcut from frmConfig
                // sets to the quoted .atf path.
                theArg = arguments[1];
            }
            return theArg;
        }

        /// <summary>
        /// Stops the countdown if running, restores the full duration and leaves the done-text
        /// state, so the label shows the full time again on the next paint tick.
        /// </summary>
        private void resetMainTimer()
        {
            if (tmrMain.Enabled)
            {
                tmrMain.Enabled = false;
            }
            timerDuration = TimerTime;
            startStop.Text = settings.startText;
            waitingForReset = false;
        }
        #endregion General Methods
    } // end of frmMain class
} // end of ADDTimer namespace
#endregion Main form code
#region Configuration form code

namespace ADDTimer
{
    /// <summary>
    /// This form is used to configure the START SETTINGS file for the TIMER.
    /// </summary>
    public class frmConfig : System.Windows.Forms.Form
    { // beginning of frmConfig class

        #region instance variables
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TextBox txtMessage;
        private System.Windows.Forms.CheckBox chkAutoStart;
        private System.Windows.Forms.CheckBox chkSpeechEnabled;
        private System.Windows.Forms.Label lblMessage;
        private System.Windows.Forms.Label lblDuration;
        private System.Windows.Forms.Button cmdSave;
        private ADDTimer.ADDTimerSettings settings ;
        /// <summary>
        /// COM shell object used by createShortcut to build .lnk files; created there on each call.
        /// </summary>
        private WshShellClass shellClass;
        private System.Windows.Forms.GroupBox minutesOrSeconds;
        private System.Windows.Forms.RadioButton durationInMinutes;
        private System.Windows.Forms.RadioButton durationInSeconds;
        private System.Windows.Forms.NumericUpDown durationValue;
        /// <summary>
        /// Mirrors which radio button is checked; cmdSave_Click reads it to convert durationValue
        /// into seconds.
        /// </summary>
        private unitsOfTime durationUnits;
        private System.Windows.Forms.HelpProvider helpLauncher;
        private System.Windows.Forms.Label helpLabel;
        #endregion instance variables
        /// <summary>
        /// Disposes the designer container when present, then the form's own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify the contents of this method with the code editor. Actually, let's not mess
        /// with this this time, unless we have to.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmConfig));
            this.SuspendLayout();
            // 
            // frmConfig
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 264);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "frmConfig";
            this.Text = "frmConfig";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmConfig_FormClosing);
            this.Resize += new System.EventHandler(this.frmConfig_Resize);
            this.ResumeLayout(false);

        }
#endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="frmConfig" /> class.
        /// </summary>
        public frmConfig()
        {
            // Load is hooked here, but the Save button's click handler is attached only in
            // frmConfig_Load.
            Load += new EventHandler(frmConfig_Load);
            lblMessage = new Label();
            lblMessage.Text = "Message";
            txtMessage = new TextBox();
            txtMessage.Text = "";
            lblDuration = new Label();
            lblDuration.Text = "Duration in seconds"; 
            helpLabel = new Label();
            helpLabel.Text = "Press F1 for help.";
            minutesOrSeconds = new GroupBox();
            minutesOrSeconds.Text = "Duration Units";           
            durationValue = new NumericUpDown();
            durationValue.DecimalPlaces = 0;
            // Value is set before the range is changed below and set again afterwards, so it ends
            // at 60 within 1–86400.
            durationValue.Value = new decimal(60);
            durationInMinutes = new RadioButton();
            durationInSeconds = new RadioButton();
            durationInMinutes.Text = "Minutes";
            durationInSeconds.Text = "Seconds";
            minutesOrSeconds.Controls.Add(durationInMinutes);
            minutesOrSeconds.Controls.Add(durationInSeconds);
            // Checking Seconds here happens before the CheckedChanged handlers are attached, so
            // neither handler runs for this initial state and durationUnits is set directly below.
            durationInSeconds.Checked = true;
            durationInSeconds.AutoSize = true;
            durationInMinutes.AutoSize = true;
            chkAutoStart = new CheckBox();
            chkAutoStart.Checked = true;
            durationUnits = unitsOfTime.seconds;//This is very important since we automatically check the'seconds' radio button when this form loads
            chkSpeechEnabled = new CheckBox();
            chkSpeechEnabled.Checked = false;
            chkSpeechEnabled.Text = "Speak the Message";
            chkSpeechEnabled.Width = 120; // So it easily fits in it's box
            chkAutoStart.Text = "Auto Start";
            cmdSave = new Button();
            cmdSave.Text = "Save";
            // Add the controls
            this.Controls.Add(lblMessage);
            this.Controls.Add(txtMessage);
            this.Controls.Add(lblDuration);            
            this.Controls.Add(chkAutoStart);
            this.Controls.Add(chkSpeechEnabled);
            this.Controls.Add(cmdSave);
            this.Controls.Add(durationValue);
            this.Controls.Add(minutesOrSeconds);
            this.Controls.Add(helpLabel);
            helpLauncher = new HelpProvider();
            helpLauncher.HelpNamespace = "ADDTimerHelp.chm";
            helpLauncher.SetHelpNavigator(txtMessage, HelpNavigator.Topic);
            helpLauncher.SetHelpNavigator(chkAutoStart, HelpNavigator.Topic);
            helpLauncher.SetHelpNavigator(chkSpeechEnabled, HelpNavigator.Topic);
            helpLauncher.SetHelpNavigator(durationValue, HelpNavigator.Topic);
            helpLauncher.SetHelpNavigator(minutesOrSeconds, HelpNavigator.Topic);
            helpLauncher.SetHelpNavigator(cmdSave, HelpNavigator.Topic);
            helpLauncher.SetHelpKeyword(txtMessage, "newlauncher.htm");
            helpLauncher.SetHelpKeyword(chkAutoStart, "newlauncher.htm");
            helpLauncher.SetHelpKeyword(chkSpeechEnabled, "newlauncher.htm");
            helpLauncher.SetHelpKeyword(durationValue, "newlauncher.htm");
            helpLauncher.SetHelpKeyword(minutesOrSeconds, "newlauncher.htm");
            helpLauncher.SetHelpKeyword(cmdSave, "newlauncher.htm");             
            // The 1–86400 range applies to the number in either unit; in minutes the top value
            // becomes 5,184,000 seconds when saved.
            durationValue.Maximum = new decimal(86400);
            durationValue.Minimum = new decimal(1);
            durationValue.Value = new decimal(60);
            // An empty settings object, filled from the controls and written to disk only when
            // Save is clicked.
            settings = new ADDTimerSettings();            
            // Matches the size frmConfig_Load applies, so the form cannot shrink below the space
            // layOutForm assumes.
            this.MinimumSize = new Size(500, 200);
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            // Handlers are attached after the initial Checked state is set, so only user changes
            // update durationUnits and the label.
            durationInSeconds.CheckedChanged += new EventHandler(durationInSeconds_CheckedChanged);
            durationInMinutes.CheckedChanged += new EventHandler(durationInMinutes_CheckedChanged);
            layOutForm();
            /*
            DON'T CHANGE THIS!!! THIS FORM WOULD DISPLAY NO COMPONENTS IF THIS EXECUTES AFTER OR BEFORE USING IT!!! 
            THIS STATEMENT MUST BE EXECUTED WHERE IT IS FOR IT TO DO ANYTHING.
            */
            InitializeComponent();
        }
        #endregion Constructor
        #region User events
        /// <summary>
        /// Switches the label and the conversion unit to minutes; it runs on every change of this
        /// radio button.
        /// </summary>
        private void durationInMinutes_CheckedChanged(object sender, EventArgs e)
        {
            lblDuration.Text = "Duration in minutes";
            durationUnits = unitsOfTime.minutes;
        }

        /// <summary>
        /// Switches back to seconds, acting only when Seconds became checked rather than unchecked.
        /// </summary>
        private void durationInSeconds_CheckedChanged(object sender, EventArgs e)
        {
            if (durationInSeconds.Checked){
            lblDuration.Text = "Duration in seconds";
            durationUnits = unitsOfTime.seconds;
            }
        }        

        /// <summary>
        /// Asks for an .atf path, converts the duration to seconds, writes the settings, then
        /// offers to create a desktop shortcut that launches the timer with that file; the
        /// application exits afterwards whether or not a file was saved.
        /// </summary>
        private void cmdSave_Click(object sender, EventArgs e)
        { 
            string newFileName;
            DialogResult response;
            // Get the save file name .....
            SaveFileDialog theNewFile = new SaveFileDialog();
            theNewFile.DefaultExt = "atf";
            theNewFile.InitialDirectory = Application.StartupPath;
            theNewFile.Filter = "ATF File(*.atf)|*.atf";
            // The dialog result is not read; a cancelled dialog leaves FileName empty, which the
            // length test below treats as no choice.
            theNewFile.ShowDialog();
            newFileName = theNewFile.FileName;
            if (newFileName.Length > 3) // a rudimentary way to see if the user actually chose something
            {
                // DO THE UNITS CONVERSIONS FIRST!
                int theDuration = Math.Abs(Convert.ToInt32(durationValue.Value));
                // Seconds are stored as entered; minutes are multiplied by 60, e.g. 5 minutes is
                // saved as a duration of 300.
                if (durationUnits == unitsOfTime.seconds) 
                {
                    theDuration = Convert.ToInt32(durationValue.Value);
                }
                else if (durationUnits == unitsOfTime.minutes)
                {
                    theDuration = (60 * Convert.ToInt32(durationValue.Value));
                }
                // All of these values are copied from the controls before writing, so the file
                // reflects the form at the moment of saving.
                settings.settingsFile = newFileName;
                settings.message = txtMessage.Text;
                settings.duration = theDuration;
                settings.autostart = chkAutoStart.Checked; // lets just store it this way 
                settings.speechEnabled = chkSpeechEnabled.Checked;

                try
                {
                    // Some failures come back as errorExists with errorString instead of an
                    // exception, so both paths are checked.
                    settings.writeFile();
                    if (settings.errorExists)
                    {
                        MessageBox.Show("Error saving file! " + Environment.NewLine + settings.errorString, "Error Writing ATF File", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                catch (TimerSettingsWriteException ex)
                {
                    // FailedSetting names the step of writeFile that threw; the message and
                    // duration cases also put fallbacks back into the form and the settings
                    // object.
                    switch (ex.FailedSetting)
                    {
                        case "WriteOpen":
                            MessageBox.Show("Error saving file! " + Environment.NewLine + ex.Message, "Error Writing ATF File", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            break;
                        case "WriteMessage":
                            MessageBox.Show("Error writing the message to the file! " + Environment.NewLine + ex.Message, "Error Writing ATF File", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            txtMessage.Text = "Times up!";
                            settings.message = txtMessage.Text;
                            break;
                        case "WriteDuration":
                            MessageBox.Show("Error writing the duration to the file! " + Environment.NewLine + ex.Message, "Error Writing ATF File", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            // Resets the form to 60 seconds; checking Seconds fires its handler,
                            // which sets the label and durationUnits back to seconds.
                            durationValue.Value = new decimal(60);
                            durationInSeconds.Checked = true;
                            durationInMinutes.Checked = false;
                            settings.duration = 60;
                            break;
                        default:
                            MessageBox.Show("Error: " + ex.Message, "Error Writing ATF File", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            break;
                    }
                }
             // Offered after any attempt to write, including one that reported an error.
             response = MessageBox.Show("Would you like to save a shortcut for this timer?", "Save a shortcut", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
             if (response == DialogResult.Yes)
             {
                 try
                 {
                     // The same dialog object is reused, so its extension, folder, filter and file
                     // name are all overwritten for the shortcut.
                     newFileName = string.Empty; //reset the file name; clear it
                     theNewFile.DefaultExt = "lnk";
                     theNewFile.InitialDirectory = System.Environment.GetFolderPath(Environment.SpecialFolder.Desktop); 
                     theNewFile.Filter = "Shortcut File(*.lnk)|*.lnk";
                     // Suggests the .atf file's base name for the shortcut, e.g. "tea.atf"
                     // suggests "tea".
                     theNewFile.FileName = System.IO.Path.GetFileNameWithoutExtension(settings.settingsFile); 
                     theNewFile.ShowDialog(); // a default filename suggestion is given
                     newFileName = theNewFile.FileName;
                     // The shortcut runs this executable with the settings file as its argument,
                     // so starting it opens frmMain on that file.
                     createShortcut(Application.ExecutablePath, settings.settingsFile, newFileName);
                 }
                 catch (ArgumentException)
                 {
                     MessageBox.Show("Could not save the shortcut to your desktop!", "Error saving shortcut!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                 }
                 catch (PlatformNotSupportedException)
                 {
                     MessageBox.Show("Could not save the shortcut to your desktop!", "Error saving shortcut!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                 }             
             }
            } // A cancelled save offers no shortcut, as there is no timer file for it to start.
             // Ends the whole application after a save or a cancelled dialog; this form is a
             // one-shot step.
             Application.Exit();
        }

        /// <summary>
        /// Attaches the Save handler and applies the version to the title and the starting size
        /// once the form loads.
        /// </summary>
        private void frmConfig_Load(object sender, EventArgs e)
        {
            cmdSave.Click += new EventHandler(cmdSave_Click);
            this.Text = "Create a Timer File       v" + Application.ProductVersion;
            // Changing Size raises Resize, which re-runs layOutForm against the new width and
            // height.
            Size = new Size(500, 200);
        }
        #endregion User events
        #region General Methods
        /// <summary>
        /// Lays out the controls top to bottom from fixed margins and the current form size; each
        /// control's position is derived from the one above, so the order of statements matters.
        /// </summary>
        private void layOutForm()
        {
            int HORIZONTAL_SPACE = 10;
            int VERTICAL_SPACE = 10;
            int LEFT_MARGIN = 10;
            int TOP_MARGIN = 10;

            lblMessage.Location = new Point(LEFT_MARGIN, TOP_MARGIN);
            lblMessage.AutoSize = true;
            // Each position uses the height of the control above, read after AutoSize is set, so
            // text size decides the vertical spacing.
            txtMessage.Location = new Point(LEFT_MARGIN, lblMessage.Top + lblMessage.Height + 2);
            txtMessage.Size = new Size(this.Width - 100, 25);
            // Overrides the width set on the line before: with Width 500 the text box is 500 − 20
            // − 15 = 465 pixels wide.
            txtMessage.Width = this.Width - (2 * LEFT_MARGIN)- (15);
            lblDuration.Location = new Point(LEFT_MARGIN, txtMessage.Top + txtMessage.Height + VERTICAL_SPACE);
            lblDuration.AutoSize = true;
            durationValue.Location = new Point(LEFT_MARGIN, lblDuration.Top + lblDuration.Height + VERTICAL_SPACE);
            durationValue.Size = new Size(150, 25);
            minutesOrSeconds.Size = new Size(150, 35);
            // The unit group sits 10 pixels right of the number box and 10 pixels higher, so its
            // radio buttons line up with the box.
            minutesOrSeconds.Location= new Point(durationValue.Left + durationValue.Width + HORIZONTAL_SPACE,durationValue.Top - 10);
            durationInSeconds.Location = new Point(5, 15);
            durationInMinutes.Location = new Point(durationInSeconds.Left + durationInSeconds.Width + HORIZONTAL_SPACE , durationInSeconds.Top);
            chkAutoStart.Location = new Point(LEFT_MARGIN, durationValue.Top + durationValue.Height + VERTICAL_SPACE);
            chkAutoStart.AutoSize = true;
            chkSpeechEnabled.Location = new Point(chkAutoStart.Left + chkAutoStart.Width + HORIZONTAL_SPACE, chkAutoStart.Top);
            chkSpeechEnabled.AutoSize = true;
            // Save and the help label are anchored to the bottom of the form, so they move when
            // frmConfig_Resize re-runs this layout.
            cmdSave.Location = new Point(LEFT_MARGIN, this.Height - cmdSave.Height - 35 - TOP_MARGIN);
            helpLabel.AutoSize = true;
            // Right-aligns the help hint using its auto-sized width, e.g. 10 + 20 pixels in from
            // the right edge.
            helpLabel.Location = new Point(this.Width - helpLabel.Width - LEFT_MARGIN - 20, this.Height - helpLabel.Height - TOP_MARGIN - 35);
            helpLabel.ForeColor = Color.DarkSlateGray;

        }
        /// <summary>
        /// Recomputes the layout on every resize, including the ones caused by InitializeComponent
        /// and frmConfig_Load.
        /// </summary>
        private void frmConfig_Resize(object sender, EventArgs e)
        {
            layOutForm();
        }
        /// <summary>
        /// Disposes the controls created in the constructor and drops the shell and settings
        /// references as the form closes.
        /// </summary>
        private void frmConfig_FormClosing(object sender, FormClosingEventArgs e)
        { // Clean up some of our memory
            txtMessage.Dispose();
            chkAutoStart.Dispose();
            chkSpeechEnabled.Dispose();
            lblMessage.Dispose();
            lblDuration.Dispose();
            cmdSave.Dispose();
            durationValue.Dispose();
            durationInMinutes.Dispose();
            durationInSeconds.Dispose();
            shellClass = null;
            settings = null;
        }
        /// <summary>
        /// Writes a .lnk file at shortcutLocation that starts shortcutTarget with shortcutArguments
        /// as one quoted argument; failures are reported in a message box rather than thrown.
        /// </summary>
        private void createShortcut(string shortcutTarget , string shortcutArguments, string shortcutLocation)
        {
            // A shortcut is attempted when the target path is longer than 12 characters or the
            // location longer than 8.
            if (shortcutTarget.Length > 12 | shortcutLocation.Length > 8)
            {
                try
                {
                    shellClass = new WshShellClass();
                    // CreateShortcut only prepares the shortcut object; nothing is written until
                    // Save is called.
                    IWshShortcut WSHShortcut = (IWshShortcut)shellClass.CreateShortcut(shortcutLocation);
                    WSHShortcut.TargetPath = shortcutTarget;
                    // The shortcut takes its icon from the executable it launches.
                    WSHShortcut.IconLocation = shortcutTarget;
                    WSHShortcut.Description = "Start the timer";
                    // Quoting keeps a settings path with spaces as a single argument, so frmMain
                    // receives the whole path as arguments[1].
                    WSHShortcut.Arguments = "\"" + shortcutArguments + "\"";
                    WSHShortcut.Save();
                }
                catch (ArgumentException)
                {
                    MessageBox.Show("There was a problem creating the shortcut. No shortcut was created.");
                }
                catch (System.Runtime.InteropServices.COMException)
                {
                    MessageBox.Show("No shortcut was created.");
                }
            }
        }
        #endregion General Methods
    } // end of frmConfig class
} // end of ADDTimer namespace
#endregion Configuration form code
#region Strongly Typed Resources
namespace ADDTimer.Properties {
    // This class was auto-generated by the StronglyTypedResourceBuilder
    // class via a tool like ResGen or Visual Studio.
    // To add or remove a member, edit your .ResX file then rerun ResGen
    // with the /str option, or rebuild your VS project.
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources {
        
        /// <summary>
        /// Created on the first read of ResourceManager and reused afterwards.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// Null until set through Culture; a null culture makes lookups use the current UI culture.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            // Lazily builds the ResourceManager for the "ADDTimer.Properties.Resources" resources
            // in this assembly on first access, then returns the same instance.
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ADDTimer.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            // Culture passed to resource lookups made through this class; setting it affects every
            // later lookup.
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
    }
}
#endregion 
