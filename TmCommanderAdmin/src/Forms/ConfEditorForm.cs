using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

using QUANOVAN.Soldario.TmsClient.HiLevel;
using QUANOVAN.Soldario.Util;
using QUANOVAN.Soldario.Util.Xml;
using QUANOVAN.TmCommander.Common;
using TmCommanderAdmin.Model;

namespace TmCommanderAdmin.Forms {
public class ConfEditorForm : Form {
#region fields

    readonly XmlDocument mDoc;
    readonly GraphicCollection mGraphics;
    readonly BindingSource mGraphicsSource = new BindingSource();
    readonly BindingSource mQueuesSource = new BindingSource();
    readonly BindingSource mItemsSource = new BindingSource();
    DataGridView _GraphicsGridView;
    DataGridView _QueuesGridView;
    DataGridView _ItemsGridView;
    Button _SaveButton;
    #endregion

    /// <summary>
    /// Edits the queues of the graphics of the configuration file; a saved file no longer matches
    /// its signature.
    /// </summary>
    public static void Execute() {
        var lDoc = new XmlDocument();
        // With no resolver, loading does not fetch any external DTD or entity the file refers to.
        lDoc.XmlResolver = null;
        lDoc.Load(CommonFns.ConfigFileFullName);
        using (var lForm = new ConfEditorForm(lDoc))
            lForm.ShowDialog();
    }

    ConfEditorForm(XmlDocument pDoc) {
        mDoc = pDoc;
        mGraphics = LoadGraphics(pDoc);
        InitializeComponent();

        // Chain of sources: the queues follow the current graphic, and the items follow the
        // current queue.
        mGraphicsSource.DataSource = mGraphics;
        mQueuesSource.DataSource = mGraphicsSource;
        mQueuesSource.DataMember = "Queues";
        // The grids only edit rows that were loaded. They never add rows, so the number of queues
        // and items stays as read.
        mQueuesSource.AllowNew = false;
        mItemsSource.DataSource = mQueuesSource;
        mItemsSource.DataMember = "Items";
        mItemsSource.AllowNew = false;
        // Mono keeps a grid's old position for the next graphic's queues or the next queue's
        // items, which may be fewer, so the position goes back to the first row first.
        mGraphicsSource.CurrentChanged += delegate { mQueuesSource.Position = 0; };
        mQueuesSource.CurrentChanged += delegate { mItemsSource.Position = 0; };
        _GraphicsGridView.DataSource = mGraphicsSource;
        _QueuesGridView.DataSource = mQueuesSource;
        _ItemsGridView.DataSource = mItemsSource;
    }

    /// <summary>
    /// The graphics with their queues and items, read as TmCommander reads them.
    /// </summary>
    internal static GraphicCollection LoadGraphics(XmlDocument pDoc) {
        var lGraphics = new GraphicCollection();
        // The document order of graphics, queues and items is the row order of the grids.
        foreach (XmlNode lGraphicNode in pDoc.SelectNodes("/root/graphics/graphic")) {
            var lGraphic = new Graphic(XmlFns.ReadAttribute<int>(lGraphicNode, "id"), XmlFns.ReadAttribute(lGraphicNode, "title"));
            foreach (XmlNode lQueueNode in lGraphicNode.SelectNodes("queues/queue")) {
                var lQueue = new GraphicQueue(XmlFns.ReadAttribute<int>(lQueueNode, "num"),
                    XmlFns.ReadAttribute(lQueueNode, "name1"), XmlFns.ReadAttribute(lQueueNode, "name2"));
                foreach (XmlNode lItemNode in lQueueNode.SelectNodes("item"))
                    lQueue.Items.Add(ReadItem(lItemNode));
                lGraphic.Queues.Add(lQueue);
            }
            lGraphics.Add(lGraphic);
        }
        return lGraphics;
    }

    static GraphicQueueItem ReadItem(XmlNode pNode) {
        int lThread = XmlFns.ReadAttribute<int>(pNode, "thread");
        ShortTagId lCommandTagId;
        // The result of TryParse is ignored, so an item is created even when commandAddress is
        // missing or unparsable. The ?? passes "" for a missing attribute.
        ShortTagId.TryParse(XmlFns.ReadAttribute(pNode, "commandAddress") ?? "", out lCommandTagId);
        string lPowerAddress = XmlFns.ReadAttribute(pNode, "powerAddress");
        ShortTagId lPowerTagId;
        // A parsable powerAddress wins. Otherwise, including when the address is unparsable, the
        // item carries the fixed power from powerValue.
        if (!string.IsNullOrEmpty(lPowerAddress) && ShortTagId.TryParse(lPowerAddress, out lPowerTagId))
            return new GraphicQueueItem(lCommandTagId, lPowerTagId, lThread);
        return new GraphicQueueItem(lCommandTagId, DbValueConvert.ToDouble(XmlFns.ReadAttribute(pNode, "powerValue"), 0), lThread);
    }

    /// <summary>
    /// Writes the queues back into the nodes of their graphics; the rest of the document stays.
    /// </summary>
    internal static void SaveGraphics(XmlDocument pDoc, GraphicCollection pGraphics) {
        // Graphics are matched by id, not by position. Nodes with no matching graphic keep their
        // queues untouched. With duplicate ids, the last match wins.
        foreach (XmlNode lGraphicNode in pDoc.SelectNodes("/root/graphics/graphic")) {
            int lId = XmlFns.ReadAttribute<int>(lGraphicNode, "id");
            Graphic lGraphic = null;
            foreach (Graphic lCandidate in pGraphics)
                if (lCandidate.Id == lId) lGraphic = lCandidate;
            if (lGraphic == null) continue;

            // RemoveAll drops every child and attribute of the queues node, so anything other than
            // the rewritten queues is lost there.
            XmlNode lQueuesNode = lGraphicNode.SelectSingleNode("queues") ?? lGraphicNode.AppendChild(pDoc.CreateElement("queues"));
            lQueuesNode.RemoveAll();
            foreach (GraphicQueue lQueue in lGraphic.Queues) {
                XmlNode lQueueNode = lQueuesNode.AppendChild(pDoc.CreateElement("queue"));
                XmlFns.WriteAttribute<int>(pDoc, lQueueNode, "num", lQueue.Num);
                XmlFns.WriteAttribute(pDoc, lQueueNode, "name1", lQueue.Name1);
                XmlFns.WriteAttribute(pDoc, lQueueNode, "name2", lQueue.Name2);
                foreach (GraphicQueueItem lItem in lQueue.Items) {
                    XmlNode lItemNode = lQueueNode.AppendChild(pDoc.CreateElement("item"));
                    XmlFns.WriteAttribute<int>(pDoc, lItemNode, "thread", lItem.StreamNum);
                    XmlFns.WriteAttribute(pDoc, lItemNode, "commandAddress", lItem.CommandTagId.ToString());
                    // Mirrors ReadItem: each item gets exactly one of powerValue or powerAddress.
                    if (lItem.PowerTagId.IsNull())
                        XmlFns.WriteAttribute<double>(pDoc, lItemNode, "powerValue", lItem.Power);
                    else
                        XmlFns.WriteAttribute(pDoc, lItemNode, "powerAddress", lItem.PowerTagId.ToString());
                }
            }
        }
    }

    void _SaveButton_Click(object sender, EventArgs e) {
        // Mono does not implement Validate, so the grids finish their edits themselves.
        _QueuesGridView.EndEdit();
        _ItemsGridView.EndEdit();
        SaveGraphics(mDoc, mGraphics);
        // Overwrites the file that Execute loaded.
        mDoc.Save(CommonFns.ConfigFileFullName);
    }

    /// <summary>
    /// Columns come only from AddColumn, and rows can be neither added nor deleted.
    /// </summary>
    static DataGridView NewGrid(string pName, DockStyle pDock, int pHeight) {
        return new DataGridView {
            Name = pName, Dock = pDock, Height = pHeight, AutoGenerateColumns = false,
            AllowUserToAddRows = false, AllowUserToDeleteRows = false
        };
    }

    static void AddColumn(DataGridView pGrid, string pProperty, string pHeaderText, bool pReadOnly) {
        pGrid.Columns.Add(new DataGridViewTextBoxColumn {
            Name = pProperty, DataPropertyName = pProperty, HeaderText = pHeaderText, ReadOnly = pReadOnly,
            AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill
        });
    }

    void InitializeComponent() {
        _GraphicsGridView = NewGrid("_GraphicsGridView", DockStyle.Top, 110);
        _GraphicsGridView.ReadOnly = true;
        AddColumn(_GraphicsGridView, "Id", "№ графика", true);
        AddColumn(_GraphicsGridView, "Title", "График", true);

        _QueuesGridView = NewGrid("_QueuesGridView", DockStyle.Top, 160);
        AddColumn(_QueuesGridView, "Num", "№ очереди", false);
        AddColumn(_QueuesGridView, "Name1", "Центр питания (РЭС)", false);
        AddColumn(_QueuesGridView, "Name2", "Название ПС", false);

        _ItemsGridView = NewGrid("_ItemsGridView", DockStyle.Fill, 0);
        AddColumn(_ItemsGridView, "CommandTagId", "Телемеханический адрес объекта", true);
        AddColumn(_ItemsGridView, "PowerTagId", "Адрес мощности", true);
        AddColumn(_ItemsGridView, "Power", "Мощность", true);
        AddColumn(_ItemsGridView, "StreamNum", "№ потока отключения", false);

        _SaveButton = new Button { Name = "_SaveButton", Text = "Сохранить", Dock = DockStyle.Bottom, Height = 30 };
        _SaveButton.Click += _SaveButton_Click;

        Controls.Add(_ItemsGridView);
        Controls.Add(_QueuesGridView);
        Controls.Add(_GraphicsGridView);
        Controls.Add(_SaveButton);
        ClientSize = new Size(800, 560);
        StartPosition = FormStartPosition.CenterScreen;
        Text = "Редактор конфигурации";
    }
}
}
