/*
 * Hosts the application's shared state and startup steps. AddServices loads settings and registers
 * the UI commands. LoadConf reads the XML configuration, asks the user to pick a graphic and fills
 * the restriction configuration. OnMainFormLoad then builds the runtime restriction list, starts
 * the monitor and hooks the idle-time command refresh. The configuration document, chosen graphic,
 * restriction collections, monitor and job are held in fields that the UI commands and the main
 * form read through the static Instance. Switching graphics stops the monitor, reloads and
 * rebuilds the restrictions, then restarts it, while ToggleObject and TestObject act on one item
 * over a connection opened for that call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using QUANOVAN.Soldario.AF.WinForms;
using QUANOVAN.Soldario.TmsClient;
using QUANOVAN.Soldario.TmsClient.HiLevel;
using QUANOVAN.Soldario.TmsClient.Wraps;
using QUANOVAN.Soldario.Util;
using QUANOVAN.Soldario.Util.Xml;
using QUANOVAN.TmCommander.Common;
using TmCommander.Forms;
using TmCommander.Model;

namespace TmCommander
{
    public class AppShell : AppShellWF
    {
        #region Instance

        /// <summary>
        /// Set by the constructor, so Instance returns the most recently constructed shell and is
        /// null before any is constructed.
        /// </summary>
        private static AppShell msInstance;

        public static AppShell Instance => msInstance;

        #endregion

        #region Fields

        private readonly object mLockObject = new object();
        private IMainFormService mMainFormService;
        private AppSettings mAppSettings;
        private XmlDocument _confDoc;
        private Graphic mGraphic;
        private MonitorConf mMonitorConf;
        private RestrConfCollection mRestrConfCollection;
        private Monitor mMonitor;
        private RestrCollection mRestrCollection;
        private Job mJob;
        private bool mIsConfSigned;
        /// <summary>
        /// Starts as true, so the key check in RunJob and ToggleObject stays on when the
        /// configuration has no common section.
        /// </summary>
        private bool _isProtection = true;
        private int _customerCode;
        private int _commandResultInSec;
        private readonly UICommandService mUICommandService = new UICommandService();
        private TraceFileService _traceFileService;

        #endregion

        #region ctor

        public AppShell()
        {
            msInstance = this;
        }

        #endregion

        public float DpiX { get; set; }

        public AppSettings AppSettings => mAppSettings;

        public XmlDocument ConfDoc => _confDoc;

        public int CustomerCode => _customerCode;

        public int CommandResultInSec => _commandResultInSec;

        public Graphic Graphic => mGraphic;

        public UICommandService UICommandService => mUICommandService;

        public TraceFileService TraceFileService
        {
            get => _traceFileService;
            set
            {
                // Registers the value as a service before caching it, so lookups through the
                // service container and through this property find the same object.
                AddService(value);
                _traceFileService = value;
            }
        }

        internal IMainFormService MainFormService
        {
            get
            {
                // Resolved from the registered services on first access and cached; a null lookup
                // result is not kept, so later calls try the lookup again.
                if (mMainFormService == null)
                {
                    mMainFormService = FindService<IMainFormService>();
                }
                return mMainFormService;
            }
            set
            {
                AddService<IMainFormService>(value);
                mMainFormService = value;
            }
        }

        public MonitorConf MonitorConf => mMonitorConf;

        internal Monitor Monitor => mMonitor;

        internal RestrCollection RestrCollection => mRestrCollection;

        internal Job Job => mJob;

        internal bool IsConfSigned => mIsConfSigned;

        #region Application entry

        /// <summary>
        /// Must run before OnMainFormLoad: RunJob and ToggleObject read mAppSettings, and the
        /// commands registered here are refreshed once the idle hook is added.
        /// </summary>
        internal void AddServices()
        {
            mAppSettings = new AppSettings();
            mAppSettings.Init();

            mAppSettings.LoadSettings();

            AddUICommands();
        }

        internal void OnMainFormLoad()
        {
            // Must follow LoadConf, because BuildRestrCollection enumerates mRestrConfCollection,
            // which is filled while the configuration loads.
            mMonitor = new Monitor();
            mJob = new Job();

            BuildRestrCollection();

            mMonitor.Start();

            // The idle hook is added only after mJob exists, because the enable-state callbacks
            // registered in AddUICommands read mJob.
            Application.Idle += OnIdle;
        }

        private void OnIdle(object sender, EventArgs args)
        {
            mUICommandService.UpdateCommands();
        }

        internal void OnMainFormClose()
        {
            Close();
        }

        /// <summary>
        /// Breaks the job before stopping the monitor and nulls each field, so a second call, such
        /// as OnMainFormClose followed by ProtectedDispose, does nothing.
        /// </summary>
        private void Close()
        {
            if (mJob != null)
            {
                mJob.Break();
                mJob = null;
            }
            if (mMonitor != null)
            {
                mMonitor.Stop();
                mMonitor = null;
            }
        }

        internal void LoadConf()
        {
            // Throws if the configuration file is absent. Otherwise the file is parsed and
            // LoadConfCore applies its content; only after that is the signature verified, and
            // that result gates RunJob.
            var fileName = CommonFns.ConfigFileFullName;

            Stream stream = null;
            if (File.Exists(fileName))
            {
                stream = File.OpenRead(fileName);
            }
            if (stream == null)
            {
                throw new Exception(fileName + " not found");
            }

            _confDoc = new XmlDocument();
            // The stream is disposed as soon as parsing ends, before the configuration content is
            // applied.
            using (stream)
                _confDoc.Load(stream);
            LoadConfCore();

            mIsConfSigned = CommonFns.VerifyConfig();
        }

        private void LoadConfCore()
        {
            var root = _confDoc.SelectSingleNode("/root");

            var commonNode = root.SelectSingleNode("common");
            // The common section is optional; when it is missing the fields keep their initial
            // values: protection on, customer code 0 and command result time 0.
            if (commonNode != null)
            {
                _isProtection = XmlFns.ReadAttribute(commonNode, "protection", true);
                _customerCode = XmlFns.ReadAttribute(commonNode, "customerCode", 0);
                _commandResultInSec = XmlFns.ReadAttribute(commonNode, "commandResultInSec", 15);
                // Raises any smaller value to 2, so a configured 0 or 1 becomes 2; a missing
                // attribute gives 15.
                if (_commandResultInSec < 2)
                {
                    _commandResultInSec = 2;
                }
            }

            // The checkedValue element under monitor supplies the address parsed into the
            // monitored tag, plus its measure and title.
            var monitorNode = root.SelectSingleNode("monitor");
            var checkedValueNode = monitorNode.SelectSingleNode("checkedValue");
            mMonitorConf = new MonitorConf(ShortTagId.Parse(XmlFns.ReadAttribute(checkedValueNode, "powerAddress")));
            mMonitorConf.Measure = XmlFns.ReadAttribute(checkedValueNode, "measure");
            mMonitorConf.Title = XmlFns.ReadAttribute(checkedValueNode, "title");

            Graphic graphic;
            // If no graphic is chosen, including when the user cancels the dialog, loading stops
            // with an AbortException and no restriction configuration is built.
            if (!TryChoiceGraphic(out graphic))
            {
                throw new AbortException("");
            }
            LoadGraphic(graphic);
        }

        /// <summary>
        /// Returns false when the document has no root, has no graphic entries or the dialog
        /// returns false; otherwise pGraphic is the user's pick from one candidate per graphic
        /// entry.
        /// </summary>
        private bool TryChoiceGraphic(out Graphic pGraphic)
        {
            pGraphic = null;

            var root = _confDoc.SelectSingleNode("/root");
            if (root == null)
            {
                return false;
            }

            var graphicNodes = root.SelectNodes("graphics/graphic");
            if (graphicNodes == null || graphicNodes.Count == 0)
            {
                return false;
            }

            var candidates = new List<Graphic>();
            foreach (XmlNode graphicNode in graphicNodes)
            {
                var graphicId = XmlFns.ReadAttribute<int>(graphicNode, "id");
                var graphicTitle = XmlFns.ReadAttribute(graphicNode, "title");
                var measure = XmlFns.ReadAttribute(graphicNode, "measure");
                // The queue column titles fall back to built-in defaults when these attributes are
                // absent.
                var queueName1Title = XmlFns.ReadAttribute<string>(graphicNode, "queueName1Title", "Центр питания (РЭС)");
                var queueName2Title = XmlFns.ReadAttribute<string>(graphicNode, "queueName2Title", "Название ПС");
                // Threads are treated as separated unless the entry sets isMixed to true.
                var usage = ThreadUsage.ManySeparated;
                if (XmlFns.ReadAttribute<bool>(graphicNode, "isMixed", false))
                {
                    usage = ThreadUsage.ManyMixed;
                }
                candidates.Add(new Graphic(graphicId, graphicTitle, measure, queueName1Title, queueName2Title, usage));
            }

            if (!GraphicChoiceForm.Execute(candidates, out pGraphic))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Loads the first configuration entry whose id equals the chosen graphic's id; when no
        /// entry matches, the current graphic and restriction configuration stay unchanged.
        /// </summary>
        private void LoadGraphic(Graphic pGraphic)
        {
            var root = _confDoc.SelectSingleNode("/root");

            // load graphic
            var graphicNodes = root.SelectNodes("graphics/graphic");
            foreach (XmlNode graphicNode in graphicNodes)
            {
                var graphicId = XmlFns.ReadAttribute<int>(graphicNode, "id");
                if (graphicId.Equals(pGraphic.Id))
                {
                    LoadGraphicCore(pGraphic, graphicNode);
                    return;
                }
            }
        }

        private void LoadGraphicCore(Graphic pGraphic, XmlNode pGraphicNode)
        {
            mGraphic = pGraphic;

            // The collection is created once and cleared on later loads, so switching graphics
            // replaces the previous queues instead of adding to them.
            if (mRestrConfCollection == null)
            {
                mRestrConfCollection = new RestrConfCollection();
            }
            else
            {
                mRestrConfCollection.Clear();
            }

            // Each queue becomes one restriction keyed by its num attribute and carrying its two
            // names, and each of the queue's item children is parsed into that restriction's items
            // in document order.
            var queueNodes = pGraphicNode.SelectNodes("queues/queue");
            if (queueNodes != null && queueNodes.Count > 0)
            {
                foreach (XmlNode queueNode in queueNodes)
                {
                    var num = XmlFns.ReadAttribute<int>(queueNode, "num");
                    var name1 = XmlFns.ReadAttribute<string>(queueNode, "name1");
                    var name2 = XmlFns.ReadAttribute<string>(queueNode, "name2");
                    var restr = mRestrConfCollection.AddRestriction(num, name1, name2);
                    var itemNodes = queueNode.SelectNodes("item");
                    foreach (XmlNode itemNode in itemNodes)
                    {
                        restr.Items.Add(ParseRestrItemNode(itemNode));
                    }
                }
            }
        }

        private static RestrItemConf ParseRestrItemNode(XmlNode pNode)
        {
            var thread = XmlFns.ReadAttribute<int>(pNode, "thread");

            var commandAddress = XmlFns.ReadAttribute(pNode, "commandAddress");
            ShortTagId commandTagId;
            // The parse result is not checked, so an address that does not parse leaves
            // commandTagId at its default value.
            ShortTagId.TryParse(commandAddress, out commandTagId);

            var powerAddress = XmlFns.ReadAttribute(pNode, "powerAddress");
            ShortTagId powerTagId;
            // A non-empty powerAddress that parses ties the item to a tag; otherwise the item
            // carries the fixed number from powerValue, read with a default of 0, so an item with
            // neither attribute gets power 0.
            if (!string.IsNullOrEmpty(powerAddress) && ShortTagId.TryParse(powerAddress, out powerTagId))
            {
                return new RestrItemConf(commandTagId, powerTagId, thread);
            }
            return new RestrItemConf(commandTagId, DbValueConvert.ToDouble(XmlFns.ReadAttribute(pNode, "powerValue"), 0), thread);
        }

        private void BuildRestrCollection()
        {
            // A new collection is created on every call rather than cleared, and Complete must
            // follow the adds because it builds the ordered list that the job helpers read.
            mRestrCollection = new RestrCollection();
            foreach (var restrConf in mRestrConfCollection)
            {
                var restr = new Restr(restrConf);
                mRestrCollection.Add(restr);
            }
            mRestrCollection.Complete();
        }

        private void AddUICommands()
        {
            // Each command gets an execute callback and an enable-state callback; the enable-state
            // callbacks are evaluated by UpdateCommands on each idle.
            UICommandService.AddCommand(
                UICommandNames.JOB_NEW,
                cmd =>
                {
                    mJob.New();
                },
                cmd =>
                {
                    cmd.Enabled = mJob.IsSubjectOfNew;
                });
            UICommandService.AddCommand(
                UICommandNames.JOB_RUN,
                cmd =>
                {
                    RunJob();
                },
                cmd =>
                {
                    cmd.Enabled = mJob.IsSubjectOfRun;
                });
            UICommandService.AddCommand(
                UICommandNames.JOB_BREAK,
                cmd =>
                {
                    mJob.Break();
                },
                cmd =>
                {
                    cmd.Enabled = mJob.IsSubjectOfBreak;
                });
            UICommandService.AddCommand(
                UICommandNames.TRY_CHANGE_GRAPHIC,
                cmd =>
                {
                    TryChangeGraphic();
                },
                cmd =>
                {
                    // The graphic can be changed only while no job has been created.
                    cmd.Enabled = !mJob.IsJobCreated;
                });
            UICommandService.AddCommand(
                UICommandNames.SHOW_ITEMS
                , cmd =>
                {
                    ItemsForm.ShowItems();
                }
                , cmd =>
                {
                });
        }

        private void RunJob()
        {
            // Dummy mode skips both checks. Otherwise a job runs only when the configuration
            // passed signature verification and, with protection on, the key lookup succeeded;
            // each failure shows a message and returns.
            if (!mAppSettings.IsDummy)
            {
                if (!mIsConfSigned)
                {
                    MessageBoxFns.Show("Конфигурация не подписана");
                    return;
                }
                if (_isProtection && !UtilFns.FindInterfaceKeyXxx())
                {
                    MessageBoxFns.Show("Аппаратный ключ не найден");
                    return;
                }
            }

            if (mJob != null)
            {
                mJob.Run();
            }
        }

        private void TryChangeGraphic()
        {
            Graphic candidateGraphic;
            if (!TryChoiceGraphic(out candidateGraphic))
            {
                return;
            }
            // Choosing the graphic that is already loaded leaves everything running untouched.
            if (candidateGraphic.Id == mGraphic.Id)
            {
                return;
            }
            // The monitor is stopped and the main form is told a change begins before the
            // restriction configuration and runtime collection are rebuilt. The form is told the
            // change has ended before the monitor starts again.
            mMonitor.Stop();
            MainFormService.ChangeGraphicBegin();
            LoadGraphic(candidateGraphic);
            BuildRestrCollection();
            MainFormService.ChangeGraphicEnd();
            mMonitor.Start();
        }

        #endregion

        public bool HasChanges()
        {
            return false;
        }

        public void ToggleObject(RestrItem pItem)
        {
            // Only On and Off have an opposite; any other state leaves command Undefined and the
            // method does nothing.
            var command = ObjectState.Undefined;

            switch (pItem.ObjectState)
            {
                case ObjectState.On:
                    command = ObjectState.Off;
                    break;
                case ObjectState.Off:
                    command = ObjectState.On;
                    break;
            }

            if (command != ObjectState.Undefined)
            {

                // Dummy mode writes the new state straight into the item, with no key check,
                // confirmation or connection.
                if (mAppSettings.IsDummy)
                {
                    pItem.WriteValues(command, null);
                    return;
                }

                if (_isProtection && !UtilFns.FindInterfaceKeyXxx())
                {
                    MessageBoxFns.Show("Аппаратный ключ не найден");
                    return;
                }

                // The confirmation defaults to its second button, so pressing Enter declines, and
                // any answer but Yes cancels.
                var dr = MessageBox.Show((command.Equals(ObjectState.Off) ? "Отключить." : "Включить.") + " Подтверждаете операцию?", pItem.ObjectName, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
                if (dr != DialogResult.Yes)
                {
                    return;
                }

                // A connection is opened for this one command and disposed after it; any return
                // code other than Ok is shown together with its decoded text.
                using (var connectionService = new TmConnectionService())
                {
                    connectionService.EnsureConnected();
                    var rc = TmFns.CommandObject(connectionService.Connection, pItem, command);
                    if (rc != TmCommandReturnCode.Ok)
                    {
                        MessageBox.Show($"Ошибка! {rc}: {Tmconn.DecodeTcError(rc)}");
                    }
                }
            }
        }

        /// <summary>
        /// Runs the control-script check for the item's command tag in both directions and shows
        /// both results in one message box titled with the tag and object name; dummy mode does
        /// nothing.
        /// </summary>
        public void TestObject(RestrItem pItem)
        {
            if (mAppSettings.IsDummy)
            {
                return;
            }

            using (var connectionService = new TmConnectionService())
            {
                connectionService.EnsureConnected();

                var commandTagId = pItem.CommandTagId;
                // The three parts of the command tag are passed as shorts, with a last argument of
                // 1 for the on direction here and 0 for the off direction below.
                var retOn = Tmconn.tmcExecuteControlScript(connectionService.Connection.Cid, (short) commandTagId.Part1, (short) commandTagId.Part2, (short) commandTagId.Part3, 1);
                string onErrorText = null;
                // Error text is requested only when the call did not return -1, and it is added to
                // the report only when non-empty.
                if (retOn != -1)
                {
                    Tmconn.TmcGetLastErrorText(connectionService.Connection.Cid, ref onErrorText);
                }
                var retOff = Tmconn.tmcExecuteControlScript(connectionService.Connection.Cid, (short) commandTagId.Part1, (short) commandTagId.Part2, (short) commandTagId.Part3, 0);
                string offErrorText = null;
                if (retOff != -1)
                {
                    Tmconn.TmcGetLastErrorText(connectionService.Connection.Cid, ref offErrorText);
                }

                var sb = new StringBuilder();
                // A result of 1 or 0 selects the granted or not-granted text; any other value is
                // shown as a question mark.
                sb.AppendLine(string.Format("Условия ТУ (ВКЛ). Результат проверки = {0}", retOn == 1 ? "есть разрешение" : retOn == 0 ? "нет разрешения" : "?"));
                if (!string.IsNullOrEmpty(onErrorText))
                {
                    sb.AppendLine(Tmconn.ExecuteControlScriptResultRawTextToFormattedText(onErrorText));
                }
                sb.Append(Environment.NewLine);
                sb.AppendLine(string.Format("Условия ТУ (ОТКЛ). Результат проверки = {0}", retOff == 1 ? "есть разрешение" : retOff == 0 ? "нет разрешения" : "?"));
                if (!string.IsNullOrEmpty(offErrorText))
                {
                    sb.AppendLine(Tmconn.ExecuteControlScriptResultRawTextToFormattedText(offErrorText));
                }

                MessageBoxFns.Show(sb.ToString(), $"[{commandTagId}] {pItem.ObjectName}");
            }
        }

        /// <summary>
        /// Stops the job and the monitor through Close before the base disposal runs.
        /// </summary>
        protected override void ProtectedDispose()
        {
            Close();
            base.ProtectedDispose();
        }
    }
}
