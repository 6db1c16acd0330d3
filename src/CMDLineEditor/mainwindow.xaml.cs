/*
 * Edits a game's launch options as a list of option strings and writes them, one per line, to
 * commandline.txt in the game folder. The folder is picked once in a folder dialog, checked for
 * one of two executables, and kept in path.txt in the working directory. The save and backup code
 * read path.txt again each time. Checkbox events add or remove fixed options in checkedValues
 * straight away, while combo boxes, sliders and text boxes only set an int flag; the save button
 * turns each flagged control into an option with its current value. A two-second timer started on
 * load can offer to move an existing commandline.txt into a _[BACKUP] folder.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Threading;
using KMDLineEditor;
using WPFFolderBrowser;

namespace CMDLineEditor
{
    /// <summary>
    ///     Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow
    {
        /// <summary>
        /// Each int field whose name starts with n is a flag: it is 0 until the matching control's
        /// change event sets it to 1, and nothing sets it back. saveChangesButton_Click writes the
        /// valued option for a control only while its flag is 1, so a control that was never
        /// touched adds nothing.
        /// </summary>
        private int nAvailableMem;
        private int nDetailSlider;
        /// <summary>
        /// The game folder. It is set from the dialog, then overwritten with the contents of
        /// path.txt at the end of SearchForGame, and MakeBackup_Tick uses it to place the backup
        /// folder.
        /// </summary>
        private string gtaPath;
        /// <summary>
        /// Holds the top-level matches for the executable whose version is preferred. In the dialog
        /// branch listFilesGtaiv holds the other executable's matches, but after the loop it is
        /// reused for the preferred one.
        /// </summary>
        private string[] listFilesEflc;
        private string[] listFilesGtaiv;
        private int nGpu;
        private int nHeightTextboxChanged;
        private int nRenderQuality;
        private int nShadowDensity;
        private int nShadowQuality;
        private int nTextureQuality;
        private int nViewSlider;
        private int nWidthTextboxChanged;
        private int nmemrestrict;
        private int nrefresh;
        private string sResolutionHeight;
        private string sResolutionWidth;
        private int nVidMemSlider;
        private string version;
        private FileVersionInfo versionInfo;
        /// <summary>
        /// Set to 1 by changeGameDir_Click and never cleared. While it is 1, SearchForGame shows
        /// the folder dialog even when path.txt exists.
        /// </summary>
        private int changegamedirclick;

        /// <summary>
        /// Options in the order they were added. Checkbox handlers add and remove fixed entries,
        /// and the save handler strips and re-adds every option that carries a value, so each
        /// valued option appears on one line only.
        /// </summary>
        private readonly List<string> checkedValues = new List<string>();

        /// <summary>
        /// The accepted contents of the Adapter box. The empty string lets the box be cleared,
        /// which means no -adapter option is written on save.
        /// </summary>
        private readonly string[] correctAdapterValues = {"", "0", "1", "2"};
        /// <summary>
        /// Fires MakeBackup_Tick every two seconds from Window_Loaded onwards, until a save or an
        /// answered backup prompt stops it.
        /// </summary>
        private readonly DispatcherTimer dispatcherTimer = new DispatcherTimer();

        public MainWindow()
        {
            InitializeComponent();
            // Runs before the window shows, so path.txt and gtaPath are set before Window_Loaded
            // starts the backup timer. Cancelling the dialog here ends the process.
            SearchForGame();
        }

        /// <summary>
        /// Rebuilds the valued options from the current controls and writes checkedValues to
        /// commandline.txt in the folder named by path.txt. Checkbox options are already in the
        /// list and are written as they are.
        /// </summary>
        private void saveChangesButton_Click(object sender, RoutedEventArgs e)
        {
            // Stopping the timer first keeps MakeBackup_Tick from seeing the file about to be
            // written and offering to move it away as an old one.
            dispatcherTimer.Stop();
            // Every option that carries a value is removed before being re-added, so a second save
            // replaces it instead of repeating it. The predicates match by substring, e.g.
            // hasWidth drops "-width 1920".
            checkedValues.RemoveAll(hasWidth);
            checkedValues.RemoveAll(hasHeight);
            checkedValues.RemoveAll(hasGpuCount);
            checkedValues.RemoveAll(hasRefresh);
            checkedValues.RemoveAll(hasSlider);
            checkedValues.RemoveAll(hasMem);
            checkedValues.RemoveAll(hasDetailSlider);
            checkedValues.RemoveAll(hasShadow);
            checkedValues.RemoveAll(hasTexture);
            checkedValues.RemoveAll(hasViewSlider);
            checkedValues.RemoveAll(hasRestrict);
            checkedValues.RemoveAll(hasRender);
            checkedValues.RemoveAll(hasShadowDensity);
            checkedValues.RemoveAll(hasAdapter);
            // An empty Adapter box writes nothing, as the empty item of each list does.
            if (adapter.Text != string.Empty)
            {
                checkedValues.Add("-adapter " + adapter.Text);
            }
            // The width and height are written exactly as typed, with no check that they are
            // numbers.
            if (nWidthTextboxChanged == 1)
            {
                checkedValues.Add("-width " + sWidth.Text);
            }
            if (nHeightTextboxChanged == 1)
            {
                checkedValues.Add("-height " + sHeight.Text);
            }

            // The items are plain strings, so SelectedValue is the chosen item itself. The empty
            // item yields "-gpucount " with no value.
            if (nGpu == 1)
            {
                checkedValues.Add("-gpucount " + gpuCount.SelectedValue);
            }
            // Choosing the empty item after another one leaves the flag at 1, so an option with no
            // value was just added. This removes it, which lets the empty item mean "not set". The
            // refresh, memrestrict and quality lists follow the same pattern.
            if ((string) gpuCount.SelectedValue == "")
            {
                checkedValues.RemoveAll(hasGpuCount);
            }

            if (nrefresh == 1)
            {
                checkedValues.Add("-refreshrate " + refreshRate.SelectedValue);
            }
            if ((string) refreshRate.SelectedValue == "")
            {
                checkedValues.RemoveAll(hasRefresh);
            }

            if (nVidMemSlider == 1)
            {
                // The current culture formats the value, and the comma swap keeps a dot as the
                // decimal mark. For example, 512.34 becomes "512.3", where a comma culture would
                // otherwise give "512,3".
                checkedValues.Add("-availablevidmem " + vidMem.Value.ToString("0.0").Replace(',', '.'));
            }

            if (nmemrestrict == 1)
            {
                // The numeric items are written unchanged, as chosen in the list.
                checkedValues.Add("-memrestrict " + memRestrict.SelectedValue);
            }
            if ((string) memRestrict.SelectedValue == "")
            {
                checkedValues.RemoveAll(hasRestrict);
            }

            if (nAvailableMem == 1)
            {
                // The percentage is taken from the text box as typed.
                checkedValues.Add("-percentvidmem " + availableMem.Text);
            }

            if (nDetailSlider == 1)
            {
                // The "0." format rounds to a whole number, e.g. 3.6 is written as "4". The view
                // distance and shadow density sliders below use the same format.
                checkedValues.Add("-detailquality " + detailQuality.Value.ToString("0.").Replace(',', '.'));
            }

            if (nViewSlider == 1)
            {
                checkedValues.Add("-viewdistance " + viewDistance.Value.ToString("0.").Replace(',', '.'));
            }

            if (nShadowDensity == 1)
            {
                checkedValues.Add("-shadowdensity " + shadowDensity.Value.ToString("0.").Replace(',', '.'));
            }

            if (nRenderQuality == 1)
            {
                // Maps the item text to a level in list order: Trilinear 0, x2 1, x4 2, x8 3. Any
                // other value, x16 included, falls through to 4.
                if ((string) reflectionQuality.SelectedValue == "Trilinear")
                {
                    checkedValues.Add("-renderquality 0");
                }
                else if ((string) reflectionQuality.SelectedValue == "x2")
                {
                    checkedValues.Add("-renderquality 1");
                }
                else if ((string) reflectionQuality.SelectedValue == "x4")
                {
                    checkedValues.Add("-renderquality 2");
                }
                else if ((string) reflectionQuality.SelectedValue == "x8")
                {
                    checkedValues.Add("-renderquality 3");
                }
                else
                {
                    // The empty item also reaches this branch and adds level 4, which the check
                    // below removes.
                    checkedValues.Add("-renderquality 4");
                }
            }
            if ((string) reflectionQuality.SelectedValue == "")
            {
                checkedValues.RemoveAll(hasRender);
            }

            if (nShadowQuality == 1)
            {
                // Off 0, Low 1, Medium 2, High 3. "Very high" and the empty item both land on 4,
                // and the empty one is removed below.
                if ((string) shadowQuality.SelectedValue == "Off")
                {
                    checkedValues.Add("-shadowquality 0");
                }
                else if ((string) shadowQuality.SelectedValue == "Low")
                {
                    checkedValues.Add("-shadowquality 1");
                }
                else if ((string) shadowQuality.SelectedValue == "Medium")
                {
                    checkedValues.Add("-shadowquality 2");
                }
                else if ((string) shadowQuality.SelectedValue == "High")
                {
                    checkedValues.Add("-shadowquality 3");
                }
                else
                {
                    checkedValues.Add("-shadowquality 4");
                }
            }
            if ((string) shadowQuality.SelectedValue == "")
            {
                checkedValues.RemoveAll(hasShadow);
            }

            if (nTextureQuality == 1)
            {
                // Low 0, Medium 1. High and the empty item both land on 2, and the empty one is
                // removed below.
                if ((string) textureQuality.SelectedValue == "Low")
                {
                    checkedValues.Add("-texturequality 0");
                }
                else if ((string) textureQuality.SelectedValue == "Medium")
                {
                    checkedValues.Add("-texturequality 1");
                }
                else
                {
                    checkedValues.Add("-texturequality 2");
                }
            }
            if ((string) textureQuality.SelectedValue == "")
            {
                checkedValues.RemoveAll(hasTexture);
            }
            // path.txt is read again here instead of using gtaPath. WriteAllLines writes one
            // option per line and overwrites any existing commandline.txt.
            File.WriteAllLines(File.ReadAllText(Directory.GetCurrentDirectory() + "/path.txt") + "/commandline.txt", checkedValues);
            MessageBox.Show(this, "Changes have been successfully saved!", "CMDLine Editor");
        }

        /// <summary>
        /// Shows the folder dialog when path.txt is missing or changeGameDir_Click asked for it;
        /// otherwise it keeps the stored folder. Both paths end by reading path.txt and showing the
        /// executable's product version in loadedversion.
        /// </summary>
        private void SearchForGame()
        {
            // The loop repeats the dialog only after a folder that has neither executable; every
            // other branch breaks or exits.
            while (true)
            {
                if (File.Exists(Directory.GetCurrentDirectory() + "/path.txt") == false || changegamedirclick == 1)
                {
                    WPFFolderBrowserDialog folderBrowser = new WPFFolderBrowserDialog("Choose game directory");
                    if (folderBrowser.ShowDialog() == true)
                    {
                        gtaPath = folderBrowser.FileName;
                        // GetFiles with a plain file name searches only the top level, so the
                        // executable must sit directly in the chosen folder.
                        listFilesGtaiv = Directory.GetFiles(gtaPath, "GTAIV.exe");
                        listFilesEflc = Directory.GetFiles(gtaPath, "EFLC.exe");
                        // When both executables are present, the one searched into listFilesEflc
                        // wins. The other is used only when that one is absent.
                        if (listFilesEflc.Length == 0)
                        {
                            if (listFilesGtaiv.Length == 0)
                            {
                                MessageBox.Show("Game not found!", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                                continue;
                            }
                            // path.txt is written only after the check passes, so a rejected
                            // folder never replaces the stored one.
                            File.WriteAllText(Directory.GetCurrentDirectory() + "/path.txt", gtaPath);
                            versionInfo = FileVersionInfo.GetVersionInfo(gtaPath + "/GTAIV.exe");
                            version = versionInfo.ProductVersion;
                            version = version.Replace(",", ".");
                            loadedversion.Text = version;
                            break;
                        }
                        File.WriteAllText(Directory.GetCurrentDirectory() + "/path.txt", gtaPath);
                        versionInfo = FileVersionInfo.GetVersionInfo(gtaPath + "/EFLC.exe");
                        version = versionInfo.ProductVersion;
                        version = version.Replace(",", ".");
                        loadedversion.Text = version;
                        break;
                    }
                    // Cancelling ends the whole process, even when the dialog was opened from
                    // changeGameDir_Click with a folder already stored.
                    Environment.Exit(0);
                    break;
                }
                // path.txt exists and no change was requested, so the stored folder is kept
                // without a dialog.
                break;
            }
            // Both branches reach this point, so the rest of the method works from the text stored
            // in path.txt.
            gtaPath = File.ReadAllText(Directory.GetCurrentDirectory() + "/path.txt");
            try
            {
                // Here listFilesGtaiv holds the matches for the preferred executable. An empty
                // result falls back to the other executable's version below.
                listFilesGtaiv = Directory.GetFiles(gtaPath, "EFLC.exe");
            }
            catch (DirectoryNotFoundException)
            {
                // A stored folder that no longer exists deletes path.txt and ends the program, so
                // the next start asks for the folder again.
                MessageBox.Show("Incorrect game path! Restart the application", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                File.Delete(Directory.GetCurrentDirectory() + "/path.txt");
                Environment.Exit(0);
            }
            if (listFilesGtaiv.Length == 0)
            {
                versionInfo = FileVersionInfo.GetVersionInfo(gtaPath + "/GTAIV.exe");
                version = versionInfo.ProductVersion;
                version = version.Replace(",", ".");
                loadedversion.Text = version;
            }
            else
            {
                versionInfo = FileVersionInfo.GetVersionInfo(gtaPath + "/EFLC.exe");
                version = versionInfo.ProductVersion;
                version = version.Replace(",", ".");
                loadedversion.Text = version;
            }
        }

        /// <summary>
        /// Rejects any text not in correctAdapterValues by counting exact matches. For example, "3"
        /// or "01" finds none and resets the box to "0". That reset raises this handler again, and
        /// "0" then passes, so it does not loop.
        /// </summary>
        private void adapter_TextChanged(object sender, RoutedEventArgs e)
        {
            var correctValues = 0;
            for (var i = 0; i < correctAdapterValues.Length; i++)
            {
                if (adapter.Text == correctAdapterValues[i])
                {
                    correctValues++;
                }
            }
            if (correctValues == 0)
            {
                MessageBox.Show("Incorrect value");
                adapter.Text = "0";
            }
        }

        /// <summary>
        /// Every checkbox handler follows one pattern: Checked adds a fixed option, and Unchecked
        /// removes the first copy of it. WPF raises Checked only when IsChecked changes to true, so
        /// a box cannot add its option twice in a row.
        /// </summary>
        private void dImposters_Checked(object sender, RoutedEventArgs e)
        {
            checkedValues.Add("-disableimposters");
        }

        private void dImposters_Unchecked(object sender, RoutedEventArgs e)
        {
            checkedValues.Remove("-disableimposters");
        }

        private void noBlockOnLostFocus_Checked(object sender, RoutedEventArgs e)
        {
            checkedValues.Add("-noBlockOnLostFocus");
        }

        private void noBlockOnLostFocus_Unchecked(object sender, RoutedEventArgs e)
        {
            checkedValues.Remove("-noBlockOnLostFocus");
        }

        private void runBench_Checked(object sender, RoutedEventArgs e)
        {
            checkedValues.Add("-benchmark");
        }

        private void runBench_Unchecked(object sender, RoutedEventArgs e)
        {
            checkedValues.Remove("-benchmark");
        }

        private void safeMode_Checked(object sender, RoutedEventArgs e)
        {
            checkedValues.Add("-safemode");
        }

        private void safeMode_Unchecked(object sender, RoutedEventArgs e)
        {
            checkedValues.Remove("-safemode");
        }

        /// <summary>
        /// The full and minimum audio options exclude each other: checking one disables the other
        /// box until it is unchecked again.
        /// </summary>
        private void highAudio_Checked(object sender, RoutedEventArgs e)
        {
            checkedValues.Add("-fullspecaudio");
            lowAudio.IsEnabled = false;
        }

        private void highAudio_Unchecked(object sender, RoutedEventArgs e)
        {
            checkedValues.Remove("-fullspecaudio");
            lowAudio.IsEnabled = true;
        }

        private void lowAudio_Checked(object sender, RoutedEventArgs e)
        {
            checkedValues.Add("-minspecaudio");
            highAudio.IsEnabled = false;
        }

        private void lowAudio_Unchecked(object sender, RoutedEventArgs e)
        {
            checkedValues.Remove("-minspecaudio");
            highAudio.IsEnabled = true;
        }

        private void highQualityMirrors_Checked(object sender, RoutedEventArgs e)
        {
            checkedValues.Add("-forcehighqualitymirrors");
        }

        private void highQualityMirrors_Unchecked(object sender, RoutedEventArgs e)
        {
            checkedValues.Remove("-forcehighqualitymirrors");
        }

        private void r2vb_Checked(object sender, RoutedEventArgs e)
        {
            checkedValues.Add("-forcer2vb");
        }

        private void r2vb_Unchecked(object sender, RoutedEventArgs e)
        {
            checkedValues.Remove("-forcer2vb");
        }

        /// <summary>
        /// The value 1 is part of the stored string, so Remove needs exactly the same text to find
        /// it.
        /// </summary>
        private void frameLimit_Checked(object sender, RoutedEventArgs e)
        {
            checkedValues.Add("-frameLimit 1");
        }

        private void frameLimit_Unchecked(object sender, RoutedEventArgs e)
        {
            checkedValues.Remove("-frameLimit 1");
        }

        private void frameLimitWindowed_Checked(object sender, RoutedEventArgs e)
        {
            checkedValues.Add("-framelockwindow 1");
        }

        private void frameLimitWindowed_Unchecked(object sender, RoutedEventArgs e)
        {
            checkedValues.Remove("-framelockwindow 1");
        }

        /// <summary>
        /// Fullscreen and windowed are paired the same way: checking one disables the other box.
        /// </summary>
        private void fullScreen_Checked(object sender, RoutedEventArgs e)
        {
            checkedValues.Add("-fullscreen");
            screenWindowed.IsEnabled = false;
        }

        private void fullScreen_Unchecked(object sender, RoutedEventArgs e)
        {
            checkedValues.Remove("-fullscreen");
            screenWindowed.IsEnabled = true;
        }

        private void screenWindowed_Checked(object sender, RoutedEventArgs e)
        {
            checkedValues.Add("-windowed");
            fullScreen.IsEnabled = false;
        }

        private void screenWindowed_Unchecked(object sender, RoutedEventArgs e)
        {
            checkedValues.Remove("-windowed");
            fullScreen.IsEnabled = true;
        }

        /// <summary>
        /// Only marks the width as changed; the text itself is read at save time.
        /// </summary>
        private void sWidth_TextChanged(object sender, RoutedEventArgs e)
        {
            nWidthTextboxChanged = 1;
        }

        private void sHeight_TextChanged(object sender, RoutedEventArgs e)
        {
            nHeightTextboxChanged = 1;
        }

        /// <summary>
        /// Predicates for List.RemoveAll in saveChangesButton_Click, one per valued option, each
        /// matching the option name by substring.
        /// </summary>
        private bool hasWidth(string width)
        {
            return width.Contains("-width");
        }

        private bool hasHeight(string height)
        {
            return height.Contains("-height");
        }

        private bool hasGpuCount(string gpu)
        {
            return gpu.Contains("-gpucount");
        }

        private bool hasRefresh(string refresh)
        {
            return refresh.Contains("-refreshrate");
        }

        private bool hasSlider(string sslider)
        {
            return sslider.Contains("-availablevidmem");
        }

        private bool hasRestrict(string restrict)
        {
            return restrict.Contains("-memrestrict");
        }

        private bool hasMem(string mem)
        {
            return mem.Contains("-percentvidmem");
        }

        private bool hasDetailSlider(string dSlider)
        {
            return dSlider.Contains("-detailquality");
        }

        private bool hasViewSlider(string view)
        {
            return view.Contains("-viewdistance");
        }

        private bool hasRender(string render)
        {
            return render.Contains("-renderquality");
        }

        private bool hasShadow(string shadow)
        {
            return shadow.Contains("-shadowquality");
        }

        private bool hasTexture(string texture)
        {
            return texture.Contains("-texturequality");
        }

        private bool hasShadowDensity(string density)
        {
            return density.Contains("-shadowdensity");
        }

        private bool hasAdapter(string adapterValue)
        {
            return adapterValue.Contains("-adapter");
        }

        /// <summary>
        /// Gives each combo box an empty first item, which the save handler treats as "leave this
        /// option out". It then copies the slider values into their boxes, fills the resolution
        /// boxes from the primary screen and starts the backup timer.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            gpuCount.Items.Add("");
            gpuCount.Items.Add("0");
            gpuCount.Items.Add("1");
            gpuCount.Items.Add("2");
            refreshRate.Items.Add("");
            refreshRate.Items.Add("30");
            refreshRate.Items.Add("60");
            memRestrict.Items.Add("");
            memRestrict.Items.Add("629145600");
            memRestrict.Items.Add("650117120");
            memRestrict.Items.Add("681574400");
            reflectionQuality.Items.Add("");
            reflectionQuality.Items.Add("Trilinear");
            reflectionQuality.Items.Add("x2");
            reflectionQuality.Items.Add("x4");
            reflectionQuality.Items.Add("x8");
            reflectionQuality.Items.Add("x16");
            shadowQuality.Items.Add("");
            shadowQuality.Items.Add("Off");
            shadowQuality.Items.Add("Low");
            shadowQuality.Items.Add("Medium");
            shadowQuality.Items.Add("High");
            shadowQuality.Items.Add("Very high");
            textureQuality.Items.Add("");
            textureQuality.Items.Add("Low");
            textureQuality.Items.Add("Medium");
            textureQuality.Items.Add("High");
            // The invariant culture gives a dot as the decimal mark on load, the same mark that
            // vidMem_ValueChanged produces with its comma swap.
            vidMemBox.Text = vidMem.Value.ToString(CultureInfo.InvariantCulture);
            detailBox.Text = detailQuality.Value.ToString(CultureInfo.InvariantCulture);
            viewBox.Text = viewDistance.Value.ToString(CultureInfo.InvariantCulture);
            plotnostBox.Text = shadowDensity.Value.ToString(CultureInfo.InvariantCulture);
            screenResolution();
            sWidth.Text = sResolutionWidth;
            sHeight.Text = sResolutionHeight;
            dispatcherTimer.Tick += MakeBackup_Tick;
            // TimeSpan(0, 0, 2) is two seconds, so the first tick, and with it any backup prompt,
            // comes about two seconds after loading.
            dispatcherTimer.Interval = new TimeSpan(0, 0, 2);
            dispatcherTimer.Start();
        }

        private void gpuCount_SelectionChanged(object sender, RoutedEventArgs e)
        {
            nGpu = 1;
        }

        private void d3d_Checked(object sender, RoutedEventArgs e)
        {
            checkedValues.Add("-managed");
        }

        private void d3d_Unchecked(object sender, RoutedEventArgs e)
        {
            checkedValues.Remove("-managed");
        }

        private void und3d_Checked(object sender, RoutedEventArgs e)
        {
            checkedValues.Add("-unmanaged");
        }

        private void und3d_Unchecked(object sender, RoutedEventArgs e)
        {
            checkedValues.Remove("-unmanaged");
        }

        private void noMinimize_Checked(object sender, RoutedEventArgs e)
        {
            checkedValues.Add("-nominimize");
        }

        private void noMinimize_Unchecked(object sender, RoutedEventArgs e)
        {
            checkedValues.Remove("-nominimize");
        }

        private void stereoPic_Checked(object sender, RoutedEventArgs e)
        {
            checkedValues.Add("-stereo");
        }

        private void stereoPic_Unchecked(object sender, RoutedEventArgs e)
        {
            checkedValues.Remove("-stereo");
        }

        private void disRestrictions_Checked(object sender, RoutedEventArgs e)
        {
            checkedValues.Add("-norestrictions");
        }

        private void disRestrictions_Unchecked(object sender, RoutedEventArgs e)
        {
            checkedValues.Remove("-norestrictions");
        }

        private void noMemRestrict_Checked(object sender, RoutedEventArgs e)
        {
            checkedValues.Add("-noswapdelay");
        }

        private void noMemRestrict_Unchecked(object sender, RoutedEventArgs e)
        {
            checkedValues.Remove("-noswapdelay");
        }

        private void noVsync_Checked(object sender, RoutedEventArgs e)
        {
            checkedValues.Add("-novblank");
        }

        private void noVsync_Unchecked(object sender, RoutedEventArgs e)
        {
            checkedValues.Remove("-novblank");
        }

        /// <summary>
        /// The empty refresh item unchecks both frame-limit boxes, and their Unchecked handlers
        /// then remove their options. Any other rate checks and enables them. A box that is already
        /// checked raises no second Checked, so its option is not added twice.
        /// </summary>
        private void refreshRate_SelectionChanged(object sender, RoutedEventArgs e)
        {
            if ((string) refreshRate.SelectedValue == "")
            {
                frameLimit.IsChecked = false;
                frameLimitWindowed.IsChecked = false;
            }
            else
            {
                frameLimit.IsChecked = true;
                frameLimit.IsEnabled = true;
                frameLimitWindowed.IsChecked = true;
                frameLimitWindowed.IsEnabled = true;
            }
            nrefresh = 1;
        }

        private void dInput_Checked(object sender, RoutedEventArgs e)
        {
            checkedValues.Add("-usedirectinput");
        }

        private void dInput_Unchecked(object sender, RoutedEventArgs e)
        {
            checkedValues.Remove("-usedirectinput");
        }

        /// <summary>
        /// The null check covers a ValueChanged raised before the box field is assigned, which can
        /// happen while InitializeComponent is still building the window. In that case only the
        /// flag is set.
        /// </summary>
        private void vidMem_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (vidMemBox != null)
            {
                // Uses the same format and dot swap as the saved -availablevidmem value, so the
                // box shows what will be written.
                vidMemBox.Text = vidMem.Value.ToString("0.0").Replace(',', '.');
            }
            nVidMemSlider = 1;
        }

        private void memRestrict_SelectionChanged(object sender, RoutedEventArgs e)
        {
            nmemrestrict = 1;
        }

        private void no3Gb_Checked(object sender, RoutedEventArgs e)
        {
            checkedValues.Add("-no_3GB");
        }

        private void no3Gb_Unchecked(object sender, RoutedEventArgs e)
        {
            checkedValues.Remove("-no_3GB");
        }

        private void noMemRestrict1_Checked(object sender, RoutedEventArgs e)
        {
            checkedValues.Add("-nomemrestrict");
        }

        private void noMemRestrict1_Unchecked(object sender, RoutedEventArgs e)
        {
            checkedValues.Remove("-nomemrestrict");
        }

        private void noPreCache_Checked(object sender, RoutedEventArgs e)
        {
            checkedValues.Add("-noprecache");
        }

        private void noPreCache_Unchecked(object sender, RoutedEventArgs e)
        {
            checkedValues.Remove("-noprecache");
        }

        private void availableMem_TextChanged(object sender, RoutedEventArgs e)
        {
            nAvailableMem = 1;
        }

        private void enableAliasing_Checked(object sender, RoutedEventArgs e)
        {
            checkedValues.Add("-notimefix");
        }

        private void enableAliasing_Unchecked(object sender, RoutedEventArgs e)
        {
            checkedValues.Remove("-notimefix");
        }

        private void highPriority_Checked(object sender, RoutedEventArgs e)
        {
            checkedValues.Add("/high");
        }

        private void highPriority_Unchecked(object sender, RoutedEventArgs e)
        {
            checkedValues.Remove("/high");
        }

        private void autoConfigure_Checked(object sender, RoutedEventArgs e)
        {
            checkedValues.Add("-autoconfig");
        }

        private void autoConfigure_Unchecked(object sender, RoutedEventArgs e)
        {
            checkedValues.Remove("-autoconfig");
        }

        private void detailQuality_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (detailBox != null)
            {
                // Shows whole numbers, e.g. 3.6 as "4", matching what the save handler writes. The
                // view and shadow density handlers below do the same.
                detailBox.Text = detailQuality.Value.ToString("0.");
            }
            nDetailSlider = 1;
        }

        private void reflectionQuality_SelectionChanged(object sender, RoutedEventArgs e)
        {
            nRenderQuality = 1;
        }

        private void shadowQuality_SelectionChanged(object sender, RoutedEventArgs e)
        {
            nShadowQuality = 1;
        }

        private void textureQuality_SelectionChanged(object sender, RoutedEventArgs e)
        {
            nTextureQuality = 1;
        }

        private void viewDistance_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (viewBox != null)
            {
                viewBox.Text = viewDistance.Value.ToString("0.");
            }
            nViewSlider = 1;
        }

        private void shadowDensity_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (plotnostBox != null)
            {
                plotnostBox.Text = shadowDensity.Value.ToString("0.");
            }
            nShadowDensity = 1;
        }

        private void resetAll()
        {
        }

        /// <summary>
        /// ShowDialog blocks until the About window closes, and setting Owner keeps that window
        /// above this one.
        /// </summary>
        private void aboutProgram_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            About showAbout = new About {Owner = this};
            showAbout.ShowDialog();
            showAbout.Close();
        }

        private void allMemToGame_Checked(object sender, RoutedEventArgs e)
        {
            checkedValues.Add("-reservedApp 0");
        }

        private void allMemToGame_Unchecked(object sender, RoutedEventArgs e)
        {
            checkedValues.Remove("-reservedApp 0");
        }

        /// <summary>
        /// Reads the primary screen's bounds through Windows Forms and keeps the width and height
        /// as invariant-culture strings for the resolution boxes.
        /// </summary>
        private void screenResolution()
        {
            System.Drawing.Rectangle primaryMonitorArea = System.Windows.Forms.Screen.PrimaryScreen.Bounds;
            sResolutionWidth = primaryMonitorArea.Width.ToString(CultureInfo.InvariantCulture);
            sResolutionHeight = primaryMonitorArea.Height.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Offers to move an old commandline.txt into a _[BACKUP] subfolder of the game folder.
        /// While a backup folder exists or there is no commandline.txt, a tick does nothing and the
        /// timer keeps running. Once the prompt has been shown, either answer stops the timer, so
        /// it appears at most once.
        /// </summary>
        private void MakeBackup_Tick(object sender, EventArgs e)
        {
            // Built from gtaPath, while the checks below read the folder from path.txt;
            // SearchForGame leaves both holding the same folder.
            var autoBackupPathDirectory = Path.Combine(gtaPath, "_[BACKUP]");
            if (Directory.Exists(File.ReadAllText(Directory.GetCurrentDirectory() + "/path.txt") + "/_[BACKUP]") == false && File.Exists(File.ReadAllText(Directory.GetCurrentDirectory() + "/path.txt") + "/commandline.txt"))
            {
                var autobackup = MessageBox.Show(this, "Detected old commandline.txt file, would you like to do a backup?\nThe old one will be moved.", "WARNING", MessageBoxButton.YesNo);
                if (autobackup == MessageBoxResult.Yes)
                {
                    Directory.CreateDirectory(autoBackupPathDirectory);
                    // File.Move moves the file rather than copying it, so after a Yes there is no
                    // commandline.txt in the game folder until the next save.
                    File.Move(File.ReadAllText(Directory.GetCurrentDirectory() + "/path.txt") + "/commandline.txt", autoBackupPathDirectory + "/commandline.txt");
                    MessageBox.Show("Backup succesfully created in " + autoBackupPathDirectory);
                    dispatcherTimer.Stop();
                }
                dispatcherTimer.Stop();
            }
        }

        /// <summary>
        /// Makes SearchForGame show the dialog even though path.txt is present. The flag stays set
        /// afterwards.
        /// </summary>
        private void changeGameDir_Click(object sender, RoutedEventArgs e)
        {
            changegamedirclick = 1;
            SearchForGame();
        }

        /// <summary>
        /// This box and the slider update each other. Setting the slider to the value it already
        /// has raises no ValueChanged, which ends the round trip. The text is parsed with the
        /// current culture; text that is not a number leaves the slider as it is.
        /// </summary>
        private void detailBox_TextChanged(object sender, RoutedEventArgs e)
        {
            if (detailBox.Text != string.Empty && double.TryParse(detailBox.Text, out double detail))
            {
                detailQuality.Value = detail;
            }
        }

        /// <summary>
        /// Keeps the view distance box and slider in step, just as detailBox_TextChanged does for
        /// detail quality.
        /// </summary>
        private void viewBox_TextChanged(object sender, RoutedEventArgs e)
        {
            if (viewBox.Text != string.Empty && double.TryParse(viewBox.Text, out double view))
            {
                viewDistance.Value = view;
            }
        }

        /// <summary>
        /// Keeps the shadow density box and slider in step in the same way.
        /// </summary>
        private void plotnostBox_TextChanged(object sender, RoutedEventArgs e)
        {
            if (plotnostBox.Text != string.Empty && double.TryParse(plotnostBox.Text, out double density))
            {
                shadowDensity.Value = density;
            }
        }
    }
}
