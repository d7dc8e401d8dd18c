/*
 * Main launcher window and tray presence. DoCheck gathers connectivity, Steam, update,
 * installed-game and settings state into private flags, and starts the local API. UpdateState
 * turns those flags into one status text and an action key on the action button, and
 * actionButton_Click dispatches on that key. API callbacks arrive off the UI thread, are
 * marshalled with InvokeIfRequired, and block their caller on the result. _isBusy is shared by all
 * of these: it stops the timer and UpdateState from touching the button while a check, launch,
 * update or command owns it, and ExecuteCommand allows only one command at a time.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Reflection;
using System.Collections.Generic;
using SOLROTIX.Client.Core;
using SOLROTIX.Client.Core.Dtos;
using NLog;
using SOLROTIX.Client.App.Extensions;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using SOLROTIX.Client.Mods.Core;
using SOLROTIX.Client.Core.Exceptions;
using SOLROTIX.SteamClient.Helper;
using SOLROTIX.Client.API;
using SOLROTIX.Client.App.SkinUpload;

namespace SOLROTIX.Client.App
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Supplies the latest and own version numbers, downloads and runs the installer, and adds
        /// suggested ports for the API listener.
        /// </summary>
        private readonly SelfUpdater _updater = new SelfUpdater();
        /// <summary>
        /// Loaded in the constructor, and loaded again after the settings dialog and after elevated
        /// commands, because other code may have stored newer values.
        /// </summary>
        private readonly SettingsModel _settings = new SettingsModel();
        /// <summary>
        /// Mods that already passed a content check; ApiCheckContent skips these unless a request
        /// sets IgnoreCache, and ResetModsCache empties it.
        /// </summary>
        private readonly VerifiedModsCache _verifiedModsCache = new VerifiedModsCache();
        /// <summary>
        /// A WinForms timer, so its Tick runs on the UI thread; UpdateActiveMode enables it only
        /// while the window is shown and not minimized.
        /// </summary>
        System.Windows.Forms.Timer _timer = new System.Windows.Forms.Timer();
        /// <summary>
        /// False makes UpdateState offer the "update" action ahead of every Steam and game state.
        /// </summary>
        private bool _isUpToDate;
        private bool _settingsValid;
        private bool _isBusy;
        /// <summary>
        /// The three error messages below, plus _launchErrorMessage, take over the button when
        /// non-null, in the priority order used by UpdateState.
        /// </summary>
        private string _checkErrorMessage;
        private string _updateErrorMessage;
        private string _apiErrorMessage;
        /// <summary>
        /// Null means no API listener is running; disposing it stops the listener.
        /// </summary>
        private IDisposable _apiHost;
        /// <summary>
        /// Rebuilt on each check by DetectGames; an empty list shows "No game detected".
        /// </summary>
        List<string> _detectedGames = new List<string>();
        /// <summary>
        /// Pending launch from the API. DoLaunch consumes it; it is dropped when the confirmation
        /// window expires, when a launch fails, or after the launched game has exited.
        /// </summary>
        private LaunchAcRequestDto _assettoLaunchRequest;
        private string _launchErrorMessage;
        /// <summary>
        /// Non-null from the start of a launch until Timer1Second sees the game has exited; while
        /// set, the button shows "Running...".
        /// </summary>
        private AcGameLauncher _launcher;
        private bool _isSteamMissing;
        private bool _isSteamRunning;
        private bool _isSteamUserLoggedIn;
        private bool _isAcRunning;
        /// <summary>
        /// Percentage from 0 to 100 for the progress strip drawn in actionButton_Paint; null hides
        /// the strip.
        /// </summary>
        private int? _actionButtonProgress;
        /// <summary>
        /// Command currently run by ExecuteCommand; non-null makes any further ExecuteCommand call
        /// throw.
        /// </summary>
        private ICommand _executingCommand;
        private CancellationTokenSource _executingCommandCancellationToken;
        /// <summary>
        /// Deadline for confirming a pending launch; Timer1Second clears the request once
        /// DateTime.Now passes it.
        /// </summary>
        private DateTime? _launchValidUntil;
        /// <summary>
        /// Mirrors "visible and not minimized" and is only changed in UpdateActiveMode.
        /// </summary>
        private bool _activated;

        public MainForm()
        {
            InitializeComponent();

            // Settings must be loaded before the first check reads paths and validation results.
            _settings.Load();

            // One-second ticks also drive the launch confirmation countdown shown on the button.
            _timer.Interval = 1000;
            _timer.Tick += (s, e) => Timer1Second();
            // _activated is still false at this point, so this first call returns at once; real
            // polling starts once the window becomes active.
            Timer1Second();
        }

        /// <summary>
        /// Starts in the tray: the window handle is created without showing the window, so API
        /// callbacks can be invoked on this thread, and the same check as on showing starts the
        /// API.
        /// </summary>
        public void InitializeHidden()
        {
            CreateHandle();

            // The task is not awaited; the check continues as the message loop runs.
            _ = DoCheck();
        }

        /// <summary>
        /// Runs each second while the window is active and nothing is busy. It finishes a launch
        /// whose game has exited, refreshes Steam and game-process flags, and expires an
        /// unconfirmed launch request, then redraws the state.
        /// </summary>
        private void Timer1Second()
        {
            if (_isBusy || !_activated)
            {
                return;
            }

            if (_launcher != null)
            {
                // The launcher no longer reports running, but Steam may still list the app;
                // cleanup then waits for a later tick where both are gone.
                if (!_launcher.CheckIsRunning())
                {
                    var acIsRunning = SteamHelper.IsAppRunning(SteamHelper.AppId_AssettoCorsa);
                    if (acIsRunning)
                    {
                        actionButton.Text = "Waiting for AC to finish...";
                    }
                    else
                    {
                        // Clearing the request as well returns the button to "Ready" instead of
                        // offering the same launch again.
                        _launcher.CleanupAfterLaunch();
                        _launcher = null;
                        _assettoLaunchRequest = null;
                        UpdateState();
                    }
                }
            }

            // While a launch is active these flags are not refreshed, so the running game does not
            // turn into the "already running" error.
            if (_launcher == null)
            {
                _isSteamRunning = SteamHelper.IsSteamRunning();
                _isSteamUserLoggedIn = SteamHelper.IsSteamLoggedIn();
                _isAcRunning = SteamHelper.IsAppRunning(SteamHelper.AppId_AssettoCorsa);
            }

            // Example: a request confirmed at 12:00:00 gets a deadline of 12:00:10; the first tick
            // after that drops the request and any launch error, and the button falls back to
            // "Ready".
            if (_launchValidUntil != null && _launchValidUntil < DateTime.Now)
            {
                _launchValidUntil = null;
                _assettoLaunchRequest = null;
                _launchErrorMessage = null;
            }

            UpdateState();
        }

        /// <summary>
        /// When not busy, picks the first matching case in a fixed priority: active launch, check
        /// error, update error, API error, launch error, outdated version, Steam missing, Steam not
        /// running, not logged in, game already running, invalid settings, no games, pending
        /// launch, then "Ready". The text goes on the button and the action key into its Tag. When
        /// busy, it only locks the menu and offers Cancel.
        /// </summary>
        private void UpdateState()
        {
            if (!_isBusy)
            {
                bool displayError = false;
                string action = null;
                string errorMessage = null;
                string state = String.Empty;

                if (_launcher != null)
                {
                    state = "Running...";
                }
                else if (_checkErrorMessage != null)
                {
                    state = _checkErrorMessage;
                    action = "check";
                    displayError = true;
                }
                else if (_updateErrorMessage != null)
                {
                    state = _updateErrorMessage;
                    action = "update";
                    displayError = true;
                }
                else if (_apiErrorMessage != null)
                {
                    state = _apiErrorMessage;
                    action = "check";
                    displayError = true;
                }
                else if (_launchErrorMessage != null)
                {
                    state = _launchErrorMessage;
                    action = "assettoLaunch";
                    displayError = true;
                }
                else if (!_isUpToDate)
                {
                    state = "Download updated version";
                    action = "update";
                    displayError = true;
                }
                else if (_isSteamMissing)
                {
                    state = "Steam is missing";
                    displayError = true;
                    action = "openSteam";
                }
                else if (!_isSteamRunning)
                {
                    // No action is set for these Steam states, so the button shows the message but
                    // stays disabled.
                    state = "Please start Steam";
                    displayError = true;
                }
                else if (!_isSteamUserLoggedIn)
                {
                    state = "Please login to steam";
                    displayError = true;
                }
                else if (_isAcRunning)
                {
                    state = "Assetto Corsa is already running - please exit.";
                    displayError = true;
                }
                else if (!_settingsValid)
                {
                    state = "Fix settings";
                    action = "settings";
                    displayError = true;
                }
                else if (_detectedGames.Count == 0)
                {
                    state = "No game detected";
                    action = "helpNoGames";
                    displayError = true;
                }
                else if (_assettoLaunchRequest != null)
                {
                    state = $"Launch - {_assettoLaunchRequest.Title}";

                    if (_launchValidUntil != null)
                    {
                        // The "0" format rounds the remaining seconds; 7.4 s shows as "(7)", and
                        // 7.6 s shows as "(8)".
                        state += $" ({(((DateTime)_launchValidUntil).Subtract(DateTime.Now)).TotalSeconds:0})";
                    }

                    action = "assettoLaunch";
                }
                else
                {
                    state = "Ready";
                }

                // Logs only when text or action change, because this runs every second.
                if (actionButton.Text != state || (actionButton.Tag?.ToString() != action))
                {
                    Logger.Current.Debug($"Updated state, text={state}, action={action}, error={displayError}");
                }

                actionButton.Text = state;
                actionButton.Tag = action;
                // A null action disables the button, which also makes actionButton_Paint draw the
                // text in light gray.
                actionButton.Enabled = (action != null);

                toolTips.SetToolTip(actionButton, errorMessage ?? String.Empty);

                SetHasError(displayError, _isBusy);

                UpdateTitle();

                // Unlocks every menu item again after a busy period ends.
                foreach (var item in moreMenu.Items.OfType<ToolStripItem>())
                {
                    item.Enabled = true;
                }

                cancelMenuItem.Visible = false;
                toolStripSeparator3.Visible = false;
            }
            else
            {
                foreach (var item in moreMenu.Items.OfType<ToolStripItem>())
                {
                    item.Enabled = false;
                }

                // Cancel appears only for cancellable commands, and it is disabled once
                // cancellation has been requested, so it cannot be requested twice.
                if (_executingCommand != null && _executingCommand.Cancellable)
                {
                    cancelMenuItem.Visible = true;
                    cancelMenuItem.Enabled = true;

                    if (_executingCommandCancellationToken?.IsCancellationRequested == true)
                    {
                        cancelMenuItem.Enabled = false;
                    }

                    toolStripSeparator3.Visible = true;
                }
            }
        }

        /// <summary>
        /// Grey background for errors or busy work, otherwise the same yellow as the form's
        /// designer BackColor.
        /// </summary>
        private void SetHasError(bool error, bool isBusy = false)
        {
            BackColor = (error == true || isBusy == true) ? Color.FromArgb(64, 64, 64) : Color.FromArgb(222, 235, 0);
            actionButton.ImageKey = error ? "warning" : "tick";
        }


        /// <summary>
        /// Needs _assettoLaunchRequest to be set. The launch runs on a pool thread so the UI stays
        /// responsive. On success _launcher stays set, so Timer1Second watches for the game to end.
        /// On failure both launcher and request are cleared and the message goes to the error
        /// panel. With throwOnError the exception is raised again, so the API caller reports
        /// failure.
        /// </summary>
        private async Task DoLaunch(bool throwOnError = false)
        {
            _isBusy = true;
            _launchErrorMessage = null;
            actionButton.Text = "Launching...";
            actionButton.Enabled = false;
            errorPanelControl1.Hide();

            Logger.Current.Debug($"Launching...");

            Exception exception = null;

            try
            {
                // A request without mods launches with an empty list.
                var mods = _assettoLaunchRequest.Mods ?? new List<GameModDto>();

                _launcher = new AcGameLauncher(_settings, Logger.Current);

                await Task.Run(() => _launcher.Launch(_assettoLaunchRequest, mods, _assettoLaunchRequest.SafeMode));

                // Clearing the deadline keeps the timer from dropping the request while the game
                // runs.
                _launchValidUntil = null;
            }
            catch (UnauthorizedAccessException uax)
            {
                Logger.Current.Error("Launching failed with unauthorized error", uax);
                errorPanelControl1.ShowMessage(uax.Message);
                // Something wrong with state here, try resetting state
                _launcher = null;
                _assettoLaunchRequest = null;
                exception = uax;
            }
            catch (Exception err)
            {
                Logger.Current.Error("Launching failed", err);
                errorPanelControl1.ShowMessage(err.Message);
                // Something wrong with state here, try resetting state
                _launcher = null;
                _assettoLaunchRequest = null;
                exception = err;
            }

            // Busy is cleared first, so UpdateState takes its normal branch and shows
            // "Running...".
            _isBusy = false;

            UpdateState();

            if (exception != null && throwOnError == true)
            {
                throw exception;
            }


        }

        /// <summary>
        /// Checks internet, Steam, and the latest version in that order. Any early failure sets
        /// _checkErrorMessage, which offers "check" again, and returns before games, settings and
        /// the API are handled. On success it detects games, validates settings and starts or stops
        /// the API.
        /// </summary>
        private async Task DoCheck()
        {
            _checkErrorMessage = null;

            actionButton.Text = "Checking...";
            actionButton.Enabled = false;

            _isBusy = true;

            UpdateState();

            Logger.Current.Debug($"Checking internet...");

            // If no internet connection, internet connection is a hard dependency. Cannot do anything while there is no internet
            if (!(await InternetConnectionChecker.CheckInternet(Logger.Current)))
            {
                _checkErrorMessage = "No internet connection";
                UpdateState();
                _isBusy = false;
                return;
            }

            Logger.Current.Debug($"Checking updates...");

            await Task.Delay(1000);

            string latestVersion;

            try
            {
                _isSteamMissing = false;

                // Steam is searched for only when no path is configured; the found path is not
                // stored, it only decides _isSteamMissing.
                if (string.IsNullOrEmpty(_settings.SteamPath))
                {
                    var steamHelper = new SteamHelper(Logger.Current);

                    var steamPath = steamHelper.FindSteamInstallPath();

                    if (steamPath == null)
                    {
                        _isSteamMissing = true;
                    }
                }

            _isSteamRunning = SteamHelper.IsSteamRunning();
                _isSteamUserLoggedIn = SteamHelper.IsSteamLoggedIn();
                // Only the first tuple element, the version string, is used here.
                latestVersion = (await _updater.FetchLatestVersion()).Item1;
            }
            catch (Exception err)
            {
                Logger.Current.Error("Update server check failed", err);
                _checkErrorMessage = "Could not reach update server";
                UpdateState();
                _isBusy = false;
                return;
            }

            if (_updater.AreWeLatestVersion(latestVersion))
            {
                Logger.Current.Debug($"Up to date after checking");
                _isUpToDate = true;
            }
            else
            {
                Logger.Current.Debug($"Not up to date after checking");
                _isUpToDate = false;
            }

            // Busy is cleared before the steps below, so their UpdateState calls render the final
            // state.
            _isBusy = false;

            DetectGames();
            CheckSettings();
            // Must run after CheckSettings and the version check, because it reads _settingsValid
            // and _isUpToDate.
            StartStopApi();

            UpdateState();

        }

        /// <summary>
        /// Rebuilds the list from scratch, so a game uninstalled since the last check drops out.
        /// </summary>
        private void DetectGames()
        {
            _detectedGames.Clear();

            if (SteamHelper.IsAppInstalled(SteamHelper.AppId_AssettoCorsa))
            {
                _detectedGames.Add("Assetto Corsa");
            }
            if (SteamHelper.IsAppInstalled(SteamHelper.AppId_AssettoCorsaCompetizione))
            {
                _detectedGames.Add("Assetto Corsa Competizione");
            }

        }

        /// <summary>
        /// With no listener running it starts one, whatever the version or settings state. With one
        /// running, it stops it when the version is outdated or settings are invalid. Failures
        /// leave _apiHost null and set _apiErrorMessage, which offers "check" to retry.
        /// </summary>
        private void StartStopApi()
        {
            int listenPort = 0;
            try
            {
                if (_apiHost == null)
                {
                    // An error from an earlier failed start is dropped; a new failure sets it again.
                    _apiErrorMessage = null;
                    Logger.Current.Debug($"Starting API...");
                    // Union keeps order and drops duplicates. Suggested ports {42011, 42020} give
                    // {42010, 42011, 42012, 42020}. FindFreePort returns 0 when none of them is
                    // free.
                    listenPort = TcpHelper.FindFreePort(new[] { 42010, 42011, 42012 }.Union(_updater.WebSuggestedApiPorts).ToArray());
                    if (listenPort == 0)
                    {
                        Logger.Current.Error("No available TCP(42010 - 42012) port for API");
                        _apiErrorMessage = "TCP ports 42010 - 42012 are all used";
                        return;
                    }
                    // The Dbox launcher path is passed only when DboxEnabled is true; otherwise
                    // the API gets null.
                    var settings = new SolrotixClientApiSettings()
                    {
                        AssettoPath = _settings.AssettoPath,
                        SteamPath = _settings.SteamPath,
                        DboxLauncherPath = _settings.DboxEnabled == true ? _settings.DboxLauncherPath : null,
                        ListenPort = listenPort,
                        Version = _updater.GetSelfVersion(),
                    };
                    // The host calls these callbacks on its own threads; each one marshals onto
                    // the UI thread with InvokeIfRequired.
                    _apiHost = SolrotixApi.Start(settings, new SolrotixApiCallbacks()
                    {
                        LaunchRequest = ApiLaunchRequest,
                        CheckContent = ApiCheckContent,
                        GetStatusText = ApiGetStatusText,
                        InstallContent = ApiInstallContent,
                        UploadCarLivery = ApiUploadCarLivery,
                    } );
                    Logger.Current.Debug($"Started API (port {listenPort})...");
                }
                else if (_isUpToDate == false || _settingsValid == false)
                {
                    if (_apiHost != null)
                    {
                        Logger.Current.Debug($"Stopping API...");
                        _apiHost.Dispose();
                        _apiHost = null;
                        Logger.Current.Debug($"Stopped API...");
                    }
                }
            }
            catch (Exception e)
            {
                // listenPort is still 0 if the failure came before a port was chosen.
                Logger.Current.Error("API start failed on port " + listenPort, e);
                _apiErrorMessage = "Failed to start listener";
            }
        }

        /// <summary>
        /// Runs on the UI thread and blocks the API caller until the dialog closes. GameId 1 opens
        /// the AC dialog with a folder name, and GameId 2 opens the other dialog with a numeric
        /// model id. Any other id returns Success false without a dialog. A null token throws
        /// UserException inside the task.
        /// </summary>
        private UploadCarLiveryResponseDto ApiUploadCarLivery(UploadCarLiveryRequestDto request)
        {
            return this.InvokeIfRequired(async () =>
            {
                if (request.TemporaryAccessToken == null)
                {
                    throw new UserException("Invalid UploadUrl");
                }

                var success = false;

                if (request.GameId == 1)
                {
                    // Sanitize to be only the directory portion
                    request.CarModel = Path.GetFileName(request.CarModel);

                    // GetFileName keeps only the last path segment, so "a/../b" reaches the dialog
                    // as "b".
                    var dlg = new AcSkinUploadForm(request.CarId, request.TemporaryAccessToken, request.CarModel, _settings.AssettoPath, request.ExcludeSkinnamePrefixes);
                    success = dlg.ShowDialog() == DialogResult.OK;
                }
                else if (request.GameId == 2)
                {
                    int modelId;
                    // A non-numeric model is passed on as -1.
                    if (!Int32.TryParse(request.CarModel, out modelId))
                    {
                        modelId = -1;
                    }

                    var dlg = new AccSkinUploadForm(request.CarId, request.TemporaryAccessToken, modelId, request.ExcludeSkinnamePrefixes);
                    success = dlg.ShowDialog() == DialogResult.OK;
                }

                return new UploadCarLiveryResponseDto
                {
                    Success = success
                };
            }).Result;
        }

        /// <summary>
        /// Marks busy before bringing the window up, because showing it fires UpdateActiveMode,
        /// which starts a check only when not busy. Success mirrors the value returned by
        /// ExecuteCommand.
        /// </summary>
        private InstallContentResultDto ApiInstallContent(InstallContentRequestDto request)
        {
            return this.InvokeIfRequired(async () =>
            {
                // ExecuteCommand shows failures in the error panel and returns false for them. It
                // throws only when another command is already running, and that exception reaches
                // the API caller.
                var command = new ElevatedRetryCommand(new InstallContentCommand(request, _settings));

                _isBusy = true;

                BringAppToFront();

                var succeeded = await ExecuteCommand(command);

                return new InstallContentResultDto
                {
                    Success = succeeded,
                };
            }).Result;
        }

        /// <summary>
        /// Null or empty Mods succeed at once. Otherwise each mod is skipped if its uid is in
        /// OverrideVerifiedModUids, or if it is cached and IgnoreCache is not true; the rest are
        /// checked on disk and the cache is updated with the outcome. Example: A cached and B
        /// missing, without IgnoreCache, gives Success false with InstallMods holding only B.
        /// </summary>
        private CheckContentResultDto ApiCheckContent(CheckContentRequestDto request)
        {
            var result = this.InvokeIfRequired(async () =>
            {
                if (request.Mods != null && request.Mods.Count > 0)
                {
                    var missingMods = new List<MissingGameModDto>();

                    var errorMessage = new StringBuilder();
                    // No interaction service is given here, unlike the download cache clearing,
                    // which passes UserInteractionService.Instance.
                    var modHelper = new ModHelper(_settings, Logger.Current, null);

                    foreach (var mod in request.Mods)
                    {
                        if (_settings.OverrideVerifiedModUids != null && _settings.OverrideVerifiedModUids.Contains(mod.Uid))
                        {
                            Logger.Current.Info("Overriden mod is verified automatically, uid=" + mod.Uid);
                            // Even if active, don't check
                        }
                        else if (request.IgnoreCache == true || _verifiedModsCache.IsVerified(mod) == false)
                        {
                            // Check for content file

                            if (await modHelper.CheckModInstalled(mod, (msg) => errorMessage.AppendLine(msg)) == false)
                            {
                                // Remove from cache (either state didn't exist, or it does but we're doing a force check, and it failed
                                var missingMod = new MissingGameModDto
                                {
                                    Uid = mod.Uid,
                                    ErrorMessage = errorMessage.Length > 0 ? errorMessage.ToString() : null
                                };
                                missingMods.Add(missingMod);

                                _verifiedModsCache.Remove(mod);
                            }
                            else
                            {
                                _verifiedModsCache.Add(mod);
                            }
                        }

                        // Cleared after every mod, so each missing mod's message holds only its
                        // own check output.
                        errorMessage.Clear();
                    }

                    if (missingMods.Count > 0)
                    {
                        return new CheckContentResultDto
                        {
                            Success = false,
                            Message =
                            $"Need to install missing content",
                            InstallMods = missingMods
                        };
                    }
                }

                return new CheckContentResultDto
                {
                    Success = true,
                };
            });

            // Blocks the API thread until the UI-thread check finishes.
            result.Wait();

            return result.Result;
        }

        /// <summary>
        /// The API's status text is the button text, read on the UI thread.
        /// </summary>
        private string ApiGetStatusText()
        {
            return this.InvokeIfRequired(() =>
            {
                // Check app state
                return actionButton.Text;
            });
        }

        /// <summary>
        /// Stores the request, replacing any pending one. With confirmation it only arms a
        /// ten-second window and shows the form, and Success true then means the request was
        /// accepted, not launched. Without confirmation it launches at once with throwOnError, so a
        /// failed launch returns Success false.
        /// </summary>
        private LaunchAcResponseDto ApiLaunchRequest(LaunchAcRequestDto request)
        {
            return this.InvokeIfRequired(async () =>
            {
                try
                {
                    _launchErrorMessage = null;

                    _assettoLaunchRequest = request;

                    if (_settings.ConfirmGameLaunch == true)
                    {
                        Logger.Current.Debug($"Launching AC with confirmation...");
                        _launchValidUntil = DateTime.Now.AddSeconds(10);
                        UpdateState();

                        _isBusy = true;

                        BringAppToFront();

                        // Busy only while the window comes up, so that does not start a check;
                        // the timer then counts down and drops the request after ten seconds.
                        _isBusy = false;
                    }
                    else
                    {
                        Logger.Current.Debug($"Launching AC without confirmation...");
                        // The balloon shows for 3000 ms.
                        trayIcon.ShowBalloonTip(3000, "Grid Racing League Launcher", "Launching Assetto corsa - " + request.Title + "...", ToolTipIcon.Info);

                        await DoLaunch(true);
                    }
                    return new LaunchAcResponseDto()
                    {
                        Success = true,
                    };
                }
                catch (Exception)
                {
                    // Ignore error
                    return new LaunchAcResponseDto()
                    {
                        Success = false,
                    };
                }
            }).Result;
        }

        /// <summary>
        /// Restores the window from the tray; each step can raise VisibleChanged or Resize, which
        /// run UpdateActiveMode.
        /// </summary>
        private void BringAppToFront()
        {
            WindowState = FormWindowState.Minimized;
            Show();
            WindowState = FormWindowState.Normal;
            Activate();
        }

        /// <summary>
        /// Only the overall result is kept; the per-field errors are discarded here.
        /// </summary>
        private void CheckSettings()
        {
            IDictionary<string, string> errors;
            _settingsValid = _settings.Validate(out errors);

            UpdateState();
        }

        private void UpdateTitle()
        {
            // Update app title
            var text = "Grid Racing League ";
            var version = Assembly.GetExecutingAssembly().GetName().Version;
            var versionString = "v" + (version.Revision > 0 ? version.ToString() : version.ToString(3)); // (3) discards revision if revision not set.
            text += versionString;
            string updateText = String.Empty;
            var action = actionButton.Tag as string;
            if (action != null && action == "update")
            {
                updateText = " - Update available";
            }
            Text = text;

            // Set tray icon text
            trayIcon.Text = text + updateText;
        }

        /// <summary>
        /// Covers the case where the form is already visible when loaded, so the first check
        /// starts.
        /// </summary>
        private async void MainForm_Load(object sender, EventArgs e)
        {
            await UpdateActiveMode();
        }

        /// <summary>
        /// Every download failure is replaced by a plain exception with a short message, which
        /// DoUpdate stores as _updateErrorMessage.
        /// </summary>
        private async Task DownloadLatestVersion()
        {
            actionButton.Text = "Downloading...";

            Logger.Current.Debug($"Downloading...");

            await Task.Delay(1000);

            try
            {
                await _updater.DownloadNewVersion();
            }
            catch (Exception e)
            {
                Logger.Current.Error("Download failed", e);
                throw new Exception("Download failed. Try again");
            }
            
        }

        /// <summary>
        /// Dispatches on the action key set by UpdateState. A null or unknown key does nothing but
        /// refresh the state. The two page actions open a URL through the shell.
        /// </summary>
        private async void actionButton_Click(object sender, EventArgs e)
        {
            string action = actionButton.Tag?.ToString();

            if (action == "check")
            {
                await DoCheck();
            }
            else if (action == "update")
            {
                await DoUpdate();
            }
            else if (action == "settings")
            {
                DoSettings();
            }
            else if (action == "assettoLaunch")
            {
                await DoLaunch();
            }
            else if (action == "openSteam")
            {
                Process.Start("https://store.steampowered.com/about/");
            }
            else if (action == "helpNoGames")
            {
                Process.Start("https://launcher.example/faq#requirements");
            }

            UpdateState();
        }

        /// <summary>
        /// On Yes it starts the installer, marks the close as real and closes the app, returning
        /// while still busy. On No or on failure it clears busy and redraws. An update error offers
        /// "update" again.
        /// </summary>
        private async Task DoUpdate()
        {
            _updateErrorMessage = null;
            actionButton.Enabled = false;
            _isBusy = true;
         
            Logger.Current.Debug($"Updating...");

            try
            {
                await DownloadLatestVersion();

                actionButton.Text = "Update downloaded!";

                // Run the self updater
                var res = MessageBox.Show("SOLROTIX App will now close and app setup will be started. Do you want to continue?", "SOLROTIX App Asks", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (res == DialogResult.Yes)
                {
                    _updater.RunInstaller();

                    Logger.Current.Debug($"After Update finished");

                    actionButton.Text = "Running installer...";

                    Tag = "TrayClose";
                    Close();
                    return;
                }
                else
                {
                    Logger.Current.Debug("Update cancelled by user");
                }
            }
            catch (UnauthorizedAccessException uax)
            {
                Logger.Current.Error("Update failed with unauthorized error", uax);
                errorPanelControl1.ShowMessage(uax.Message);
            }
            catch (Exception err)
            {
                Logger.Current.Error("Update failed", err);
                _updateErrorMessage = err.Message;
            }

            _isBusy = false;

            UpdateState();
        }

        /// <summary>
        /// SettingsForm gets no reference to _settings, so settings are loaded again to pick up
        /// what the dialog stored before revalidating.
        /// </summary>
        private void DoSettings()
        {
            Logger.Current.Debug($"Open settings");

            var form = new SettingsForm();
            form.ShowDialog();

            _settings.Load();

            CheckSettings();
            UpdateState();
        }

        private void settingsButton_Click(object sender, EventArgs e)
        {
            DoSettings();
        }

        /// <summary>
        /// While a command reports progress, draws a 2-pixel strip along the bottom; at width 333
        /// and 40%, it is 333*40/100 = 133 pixels. The text is drawn again on top when the button
        /// is disabled or showing progress, in light gray when disabled.
        /// </summary>
        private void actionButton_Paint(object sender, PaintEventArgs e)
        {
            var b = (Button)sender;

            if (_actionButtonProgress != null)
            {
                using (var progressBrush = new SolidBrush(Color.FromArgb(255, 222, 235, 0)))
                {
                    e.Graphics.FillRectangle(progressBrush, new Rectangle(new Point(0, actionButton.Size.Height - 2), new Size(actionButton.Size.Width * _actionButtonProgress.Value / 100, 2)));
                }
            }

            if (!b.Enabled || _actionButtonProgress != null)
            {
                var fg = b.Enabled ? Color.White : Color.LightGray;
                var flags = TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak;
                TextRenderer.DrawText(e.Graphics, b.Text, b.Font, actionButton.ClientRectangle, fg, flags);
            }
        }

        private void exitItem_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {

        }

        /// <summary>
        /// A close without the "TrayClose" tag only hides the window to the tray. The first such
        /// hide shows a balloon, and storing FirstClosed keeps it from showing again. A tagged
        /// close stops the API and exits the application.
        /// </summary>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (Tag as string != "TrayClose")
            {
                e.Cancel = true;
                Visible = false;

                if (_settings.FirstClosed == false)
                {
                    trayIcon.ShowBalloonTip(5000, "Grid Racing League Launcher", "Now running in the background...", ToolTipIcon.Info);

                    _settings.FirstClosed = true;
                    _settings.Store();
                }
            }
            else
            {
                if (_apiHost != null)
                {
                    _apiHost.Dispose();
                }

                // Mono's Application.Exit closes this form again; that nested close must not
                // call it once more.
                if (e.CloseReason != CloseReason.ApplicationExitCall)
                {
                    Application.Exit();
                }
            }
        }

        /// <summary>
        /// Showing the window raises VisibleChanged, which reactivates polling and runs a check.
        /// </summary>
        private void TrayIcon_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            Visible = true;
        }

        /// <summary>
        /// The tray Exit item closes for real, the same as the menu's Exit.
        /// </summary>
        private void TrayIconMenu_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            if (e.ClickedItem == exitItem)
            {
                Tag = "TrayClose";
                Close();
            }
        }

        /// <summary>
        /// Opens the menu right below the arrow button.
        /// </summary>
        private void MenuButton_Click(object sender, EventArgs e)
        {
            moreMenu.Show(menuButton, new Point(0, menuButton.Size.Height));
        }

        /// <summary>
        /// A tagged close during session end skips the hide-to-tray path, so the process can exit.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            // Close for real when the Windows session ends
            if (m.Msg == NativeMethods.WM_QUERYENDSESSION || m.Msg == NativeMethods.WM_ENDSESSION)
            {
                // Mark the message as handled
                m.Result = new IntPtr(1);

                // Close the form
                Tag = "TrayClose";
                Close();

                // Return ... the message is already handled
                return;
            }

            // Handle messages from the new instance of the program
            else if (m.Msg == NativeMethods.WM_SHOWME)
            {
                ShowMe();
                m.Result = (IntPtr)1;
                return;
            }

            base.WndProc(ref m);
        }

        /// <summary>
        /// Ctrl+Shift+D opens settings, and Ctrl+Shift+R opens the problem report. Escape is
        /// consumed only when the error panel is visible; otherwise it passes on.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == (Keys.D | Keys.Shift | Keys.Control))
            {
                settingsButton_Click(null, null);
                return true;
            }
            else if (keyData == (Keys.R | Keys.Shift | Keys.Control))
            {
                new ReportForm(_settings).ShowDialog();
                return true;
            }
            else if (keyData == Keys.Escape && errorPanelControl1.Visible == true)
            {
                errorPanelControl1.Hide();
                return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }


        /// <summary>
        /// Touches no files. After confirmation every mod is checked again on its next content
        /// check.
        /// </summary>
        private void ResetModsCache()
        {
            var ui = UserInteractionService.Instance;

            if (ui.Confirm("Do you really want to reset game content cache?\r\n\r\nNo files will be altered, but this will force rechecking mod files for future events."))
            {
                _verifiedModsCache.Clear();
            }
        }

        /// <summary>
        /// Runs one command at a time and throws UserException if another is running. It shows busy
        /// state, forwards status and progress from any thread to the button through
        /// ThreadSafeProgressUpdater, and shows failures in the error panel. User, access and IO
        /// errors show their own message; any other exception shows the command's DefaultErrorText.
        /// Returns true only if ExecuteAsync completes without throwing.
        /// </summary>
        public async Task<bool> ExecuteCommand(ICommand command)
        {
            if (_executingCommand != null)
            {
                throw new UserException("SOLROTIX App is busy");
            }

            _executingCommand = command;
            _executingCommandCancellationToken = new CancellationTokenSource();
            var succeeded = false;

            _isBusy = true;
            actionButton.Enabled = false;
            actionButton.Text = command.StatusText;
            UpdateState();

            errorPanelControl1.Hide();

            // Forces the grey busy background even if an error was showing.
            SetHasError(false, true);

            using (var progressUpdater = new ThreadSafeProgressUpdater<(int? Progress, string StatusText)>(p =>
            {
                actionButton.Text = p.StatusText;

                // Repaints only when the percentage changes; text-only updates need no
                // invalidation.
                if (_actionButtonProgress != p.Progress)
                {
                    _actionButtonProgress = p.Progress;
                    actionButton.Invalidate();
                }
            }))
            {
                // Raised from the command's own thread; the updater hands the values to the UI
                // thread.
                command.StatusChanged += (c) =>
                {
                    progressUpdater.UpdateFromBackgroundThread((c.StatusProgress, c.StatusText));
                };

                Logger.Current.Debug($"Running command {command.GetType()}...");

                try
                {
                    await command.ExecuteAsync(_executingCommandCancellationToken.Token);
                    succeeded = true;
                }
                catch (UserException e)
                {
                    Logger.Current.Error("Command failed with user error", e);

                    errorPanelControl1.ShowMessage(e.Message);
                }
                catch (UnauthorizedAccessException uax)
                {
                    Logger.Current.Error("Command failed with unauthorized error", uax);

                    errorPanelControl1.ShowMessage(uax.Message);
                }
                catch (IOException ioe)
                {
                    Logger.Current.Error("Command failed with IO error", ioe);

                    errorPanelControl1.ShowMessage(ioe.Message);
                }
                catch (Exception e)
                {
                    Logger.Current.Error("Command failed", e);

                    errorPanelControl1.ShowMessage(command.DefaultErrorText);
                }
            }

            if (command is ElevatedCommand)
            {
                // Need to reload settings because elevated process settings wouldn't be stored in the current process
                _settings.Load();
            }

            // Clearing these lets the next ExecuteCommand through and hides the progress strip on
            // the repaint.
            _executingCommand = null;
            _executingCommandCancellationToken = null;
            _actionButtonProgress = null;
            actionButton.Invalidate();
            _isBusy = false;
            SetHasError(false);
            UpdateState();
            return succeeded;
        }

        private void ShowMe()
        {
            if (WindowState == FormWindowState.Minimized)
            {
                WindowState = FormWindowState.Normal;
            }
            // get our current "TopMost" value (ours will always be false though)
            bool top = TopMost;
            // make our form jump to the top of everything
            TopMost = true;
            // set it back to whatever it was
            TopMost = top;
            Show();
        }

        private void exitMenuItem_Click(object sender, EventArgs e)
        {
            Tag = "TrayClose";
            Close();
        }

        private void settingsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DoSettings();
        }

        private void reportProblemToolStripMenuItem_Click(object sender, EventArgs e)
        {
            new ReportForm(_settings).ShowDialog();
        }

        private void resetAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ResetModsCache();
        }

        private void helpToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Process.Start("https://paddock.launcher.example/help?fromapp=true");
        }

        private async void clearDownloadCacheToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var modHelper = new ModHelper(_settings, Logger.Current, UserInteractionService.Instance);

            var freedUp = await modHelper.ClearDownloadedMods();
            if (freedUp > 0)
            {
                // The byte count is divided by 1024*1024 before being shown as MB; nothing is
                // shown when nothing was freed.
                freedUp /= (1024 * 1024);
                MessageBox.Show($"Freed up {freedUp}MB", "SOLROTIX Info", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Only requests cancellation; the running command must observe the token, and
        /// ExecuteCommand clears the state once it ends.
        /// </summary>
        private void cancelMenuItem_Click(object sender, EventArgs e)
        {
            if (_executingCommand != null &&
                _executingCommand.Cancellable &&
                _executingCommandCancellationToken != null &&
                !_executingCommandCancellationToken.IsCancellationRequested)
            {
                _executingCommandCancellationToken.Cancel();
            }
        }

        private async void refreshMenuItem_Click(object sender, EventArgs e)
        {
            // Runs the same full check as activation, including API start or stop.
            await DoCheck();
        }

        private async void MainForm_Resize(object sender, EventArgs e)
        {
            await UpdateActiveMode();
        }

        private async void MainForm_VisibleChanged(object sender, EventArgs e)
        {
            await UpdateActiveMode();
        }

        /// <summary>
        /// Active means visible and not minimized. Only a change in that value acts: it switches
        /// the timer, and becoming active also runs a check unless something is busy. Restoring
        /// from minimized therefore starts a check, repeated resizes while visible do nothing, and
        /// minimizing stops polling.
        /// </summary>
        private async Task UpdateActiveMode()
        {
            var active = (Visible == true && WindowState != FormWindowState.Minimized);

            if (active != _activated)
            {
                Logger.Current.Info("Window active=" + active);
                _activated = active;
                _timer.Enabled = active;

                if (active == true && _isBusy == false)
                {
                    await DoCheck();
                }
            }
        }
    }
}
