/*
 * Displays Thumbnail items as ThumbnailControl children of a docked, auto-scrolling
 * FlowLayoutPanel and raises three events: ThumbnailImage, SelectionChanged and BeginDrag. Code
 * inside the assembly raises these through the internal Fire* methods. Image requests are queued
 * to the thread pool, and a shared list stops the same thumbnail from being queued twice while a
 * request is pending. Each Thumbnail hands its state to its own ThumbnailControl. Selecting one
 * thumbnail clears the others in its collection, notifies the view and scrolls the item into view.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Threading;

namespace SyvaBex.Common.UI.Controls
{
    public class ThumbnailViewControl : UserControl
    {
        /// <summary>
        /// Created in the constructor with a reference back to this control; Thumbnail.Selected
        /// later reaches this view through it.
        /// </summary>
        private ThumbnailCollection thumbs;

        /// <summary>
        /// Backing delegates for the custom event accessors. The Synchronized attribute on those
        /// accessors makes each add or remove lock this instance.
        /// </summary>
        private EventHandler<ThumbnailImageEventArgs> _thumbnailImage;
        private EventHandler<ThumbnailSelectionEventArgs> _selectionChanged;
        private EventHandler<BeginDragEventArgs> _beginDrag;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.FlowLayoutPanel flow;

        /// <summary>
        /// Defaults to true. This file only stores it, through the LabelEdit property.
        /// </summary>
        private bool labelEdit = true;

        /// <summary>
        /// Thumbnails whose image request is queued or running. The list itself is the lock object,
        /// because a pool thread and the caller's thread both change it.
        /// </summary>
        private List<Thumbnail> inGeneration = new List<Thumbnail>();

        public ThumbnailViewControl()
        {
            InitializeComponent();

            this.thumbs = new ThumbnailCollection(this);
        }

        /// <summary>
        /// Internal so Thumbnail.Selected can call ScrollControlIntoView on the panel that hosts
        /// the thumbnail controls.
        /// </summary>
        internal FlowLayoutPanel Flow
        {
            get
            {
                return this.flow;
            }
        }

        public ThumbnailCollection Thumbnails
        {
            get
            {
                return this.thumbs;
            }
        }

        public event EventHandler<ThumbnailImageEventArgs> ThumbnailImage
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {                
                _thumbnailImage += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                _thumbnailImage -= value;    
            }
        }

        protected virtual void OnThumbnailImage(ThumbnailImageEventArgs e)
        {
            // A handler that throws has its exception discarded here, and any handlers after it in
            // the invocation list are not called. SelectionChanged and BeginDrag are raised the
            // same way.
            try
            {
                if (_thumbnailImage != null)
                    _thumbnailImage(this, e);
            }
            catch
            {
            }
        }

        public event EventHandler<ThumbnailSelectionEventArgs> SelectionChanged
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                _selectionChanged += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                _selectionChanged -= value;
            }
        }

        protected virtual void OnSelectionChanged(ThumbnailSelectionEventArgs e)
        {
            try
            {
                if (_selectionChanged != null)
                    _selectionChanged(this, e);
            }
            catch
            {
            }
        }

        internal void FireSelectionChanged(Thumbnail th)
        {
            this.OnSelectionChanged(new ThumbnailSelectionEventArgs(th));
        }

        /// <summary>
        /// Runs the request on a pool thread, so ThumbnailImage subscribers are called off the
        /// thread that made the call. If a thumbnail is requested twice before its first job
        /// removes it from inGeneration, the second call returns without queuing anything.
        /// </summary>
        internal void FireThumbnailImage(Thumbnail th)
        {     
            // launch a pool thread that will fire the event
            // if the thumbnail is visible
            lock (this.inGeneration)
            {
                if(this.inGeneration.Contains(th))
                    return;

                this.inGeneration.Add(th);
            }
            
            ThreadPool.QueueUserWorkItem(new WaitCallback(ThreadProc), th);
        }

        void ThreadProc(object data)
        {
            // The only caller queues a Thumbnail, so the cast always succeeds.
            Thumbnail thumbnail = data as Thumbnail;

            try
            {
                // Visibility is checked when the pool job runs, not when it was queued. A
                // thumbnail scrolled out of view in the meantime gets no ThumbnailImage event.
                if (thumbnail.IsVisible)
                    this.OnThumbnailImage(new ThumbnailImageEventArgs(thumbnail));
            }
            finally
            {
                // The finally block clears the entry even if IsVisible throws, so later requests
                // for this thumbnail are not blocked for good.
                lock (this.inGeneration)
                    this.inGeneration.Remove(thumbnail);
            }
        }

        /// <summary>
        /// Finds the Thumbnail that owns a control by scanning the collection. The first match is
        /// used, and a control with no owner causes no request.
        /// </summary>
        internal void FireThumbnailImage(ThumbnailControl ct)
        {
            foreach (Thumbnail th in this.thumbs)
            {
                if (th.Control == ct)
                {
                    this.FireThumbnailImage(th);

                    break;
                }
            }
        }

        /// <summary>
        /// Makes the property visible in the designer's property grid and lets the designer write
        /// its value into generated code.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
        [System.ComponentModel.Browsable(true)]
        public bool LabelEdit
        {
            get { return this.labelEdit; }
            set { this.labelEdit = value; }
        }

        public event EventHandler<BeginDragEventArgs> BeginDrag
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                _beginDrag += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                _beginDrag -= value;
            }
        }

        protected virtual void OnBeginDrag(BeginDragEventArgs e)
        {
            try
            {
                if (_beginDrag != null)
                    _beginDrag(this, e);
            }
            catch
            {
            }
        }

        /// <summary>
        /// The point is passed through unchanged and appears as BeginDragEventArgs.Location.
        /// </summary>
        internal void FireBeginDrag(System.Drawing.Point ptScreen, System.Windows.Forms.MouseButtons buttons)
        {
            this.OnBeginDrag(new BeginDragEventArgs(ptScreen, buttons));
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.flow = new System.Windows.Forms.FlowLayoutPanel();
            this.SuspendLayout();
            // 
            // flow
            // 
            this.flow.AutoScroll = true;
            this.flow.BackColor = System.Drawing.SystemColors.AppWorkspace;
            this.flow.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flow.Location = new System.Drawing.Point(0, 0);
            this.flow.Name = "flow";
            this.flow.Size = new System.Drawing.Size(290, 223);
            this.flow.TabIndex = 0;
            // 
            // ThumbnailViewControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.flow);
            this.Name = "ThumbnailViewControl";
            this.Size = new System.Drawing.Size(290, 223);
            this.ResumeLayout(false);

        }
        #endregion
    }

    /// <summary>
    /// Created only inside this assembly, by ThreadProc. The thumbnail it carries is one that was
    /// visible when the pool job checked it.
    /// </summary>
    public sealed class ThumbnailImageEventArgs : EventArgs
    {
        private Thumbnail th = null;

        internal ThumbnailImageEventArgs(Thumbnail th)
        {
            this.th = th;
        }

        public Thumbnail Thumbnail
        {
            get
            {
                return th;
            }
        }
    }

    public sealed class ThumbnailSelectionEventArgs : EventArgs
    {
        private Thumbnail th = null;

        internal ThumbnailSelectionEventArgs(Thumbnail th)
        {
            this.th = th;
        }

        public Thumbnail Thumbnail
        {
            get
            {
                return th;
            }
        }
    }

    /// <summary>
    /// Holds a screen point and the mouse buttons given to FireBeginDrag. The single button field
    /// stores the whole MouseButtons value, which can combine several buttons.
    /// </summary>
    public sealed class BeginDragEventArgs : EventArgs
    {
        private System.Drawing.Point ptScreen;
        private System.Windows.Forms.MouseButtons button;

        internal BeginDragEventArgs(System.Drawing.Point ptScreen, System.Windows.Forms.MouseButtons buttons)
        {
            this.ptScreen = ptScreen;
            this.button = buttons;
        }

        public System.Drawing.Point Location
        {
            get
            {
                return this.ptScreen;
            }
        }

        public System.Windows.Forms.MouseButtons Buttons
        {
            get
            {
                return this.button;
            }
        }
    }

    /// <summary>
    /// A Thumbnail owns exactly one ThumbnailControl, created in its constructor. Image, Checked
    /// and Title read and write that control directly.
    /// </summary>
    public class Thumbnail : DataObject
    {
        /// <summary>
        /// Null until something assigns it. While it is null, Selected only changes the control and
        /// skips deselecting others, raising the event and scrolling.
        /// </summary>
        private ThumbnailCollection collection;
        private ThumbnailControl control;

        private EventHandler _titleChanged;

        internal ThumbnailCollection Collection
        {
            get
            {
                return collection;
            }
            set
            {
                collection = value;
            }
        }

        internal ThumbnailControl Control
        {
            get
            {
                return this.control;
            }
            set
            {
                this.control = value;
            }
        }

        /// <summary>
        /// Creates a new thumbnail
        /// </summary>
        public Thumbnail()
        {
            this.control = new ThumbnailControl();
            // The Tag gives a back-reference, so code holding only the control can get its
            // Thumbnail.
            this.control.Tag = this;
        }

        public override void ReadFromXml(System.Xml.XmlElement e)
        {
        }

        public override void WriteToXml(System.Xml.XmlWriter writer, bool writeElement)
        {
        }

        /// <summary>
        /// Gets or sets the real size image that will be resized to a thumbnail
        /// </summary>
        public Image Image
        {
            get
            {
                return this.control.Image;
            }
            set
            {
                this.control.Image = value;
            }
        }

        /// <summary>
        /// Gets whether the thumbnail is visible
        /// </summary>
        public bool IsVisible
        {
            get
            {
                // The null check is needed because the internal Control setter accepts null.
                return this.control != null && this.control.IsVisible;
            }
        }

        /// <summary>
        /// Gets or sets whether the item is checked
        /// </summary>
        public bool Checked
        {
            get
            {
                return this.control.Checked;
            }
            set
            {
                this.control.Checked = value;
            }
        }

        /// <summary>
        /// Gets or sets the title of the thumbnail
        /// </summary>
        public string Title
        {
            get
            {
                return this.control.Title;
            }
            set
            {
                this.control.Title = value;
            }
        }

        /// <summary>
        /// Gets or sets whether this item is selected
        /// </summary>
        public bool Selected
        {
            get
            {
                return this.control.Selected;
            }
            set
            {
                // Selecting the item the collection already reports as selected does nothing, so
                // SelectionChanged is not raised again and nothing scrolls.
                if (value && this.collection != null && this == this.collection.Selected)
                    return;

                this.control.Selected = value;

                if (value && this.collection != null)
                {
                    // Clearing the others calls this setter with false, which only updates their
                    // controls. So the recursion goes one level deep. For example, selecting B
                    // while A is selected marks B, unmarks A, raises SelectionChanged for B and
                    // scrolls B into view.
                    foreach (Thumbnail t in this.collection)
                    {
                        if (t != this)
                            t.Selected = false;
                    }

                    // The event is raised after the other items are cleared, so handlers see a
                    // single selected thumbnail.
                    if (this.collection != null)
                        this.collection.ThumbnailViewControl.FireSelectionChanged(this);

                    if (this.collection != null)
                        this.collection.ThumbnailViewControl.Flow.ScrollControlIntoView(this.control);
                }
            }
        }

        /// <summary>
        /// Event fired when title of this thumbnail changes
        /// </summary>
        public event EventHandler TitleChanged
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                _titleChanged += value;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                _titleChanged -= value;
            }
        }

        protected virtual void OnTitleChanged(EventArgs e)
        {
            try
            {
                if (_titleChanged != null)
                    _titleChanged(this, e);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Internal trigger for TitleChanged. Like the view's events, exceptions from handlers are
        /// discarded.
        /// </summary>
        internal void FireTitleChanged()
        {
            this.OnTitleChanged(new EventArgs());
        }
    }
}
