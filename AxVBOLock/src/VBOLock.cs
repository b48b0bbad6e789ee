/*
 * Wraps a COM control, identified by the class id in its attributes, as a Windows Forms AxHost so
 * a form can host it, call its members and handle its events. After AxHost creates the COM object,
 * AttachInterfaces stores it in c, and every forwarding property and method then passes calls
 * through c, throwing InvalidActiveXStateException while c is null. CreateSink hands a
 * LockEventSink to the object's connection point. The object calls the sink's On methods, each of
 * which calls the matching internal Raise method here, which invokes the handlers subscribed
 * through the public events. DetachSink undoes that connection through the stored cookie.
 */
namespace AxVBOLock
{
    [System.Windows.Forms.AxHost.ClsidAttribute("{25c91092-1613-11d3-aa3c-00e0291e4d4f}")]
    [System.ComponentModel.DesignTimeVisibleAttribute(true)]
    public partial class VboLockControl : System.Windows.Forms.AxHost
    {
        /// <summary>
        /// Typed interface to the hosted COM object, set only in AttachInterfaces. It stays null
        /// until then, and also if the cast there fails, so it is the guard each forwarding member
        /// checks before use.
        /// </summary>
        private VBOLock.ILockControl c;
        /// <summary>
        /// Sink passed to the connection point in CreateSink; the field keeps a managed reference
        /// to it for as long as the control holds it.
        /// </summary>
        private LockEventSink d;
        /// <summary>
        /// Handle of the event connection made in CreateSink, kept so DetachSink can disconnect the
        /// same sink; it stays null if CreateSink failed before assigning it.
        /// </summary>
        private System.Windows.Forms.AxHost.ConnectionPointCookie cookie;
        /// <summary>
        /// Backing delegates for the eight public events, one field per event. Each is null while
        /// no handler is subscribed, which the Raise methods test before invoking.
        /// </summary>
        private System.EventHandler verifiedEvent;
        private System.EventHandler backDateEvent;
        private System.EventHandler runningEvent;
        private System.EventHandler missingEvent;
        private System.EventHandler expiredEvent;
        private System.EventHandler illegalEvent;
        private System.EventHandler maxTimesEvent;
        private System.EventHandler registeredEvent;
        /// <summary>
        /// Passes the class id to AxHost, which creates the COM object from it; the same id appears
        /// in the ClsidAttribute above.
        /// </summary>
        public VboLockControl() : base("25c91092-1613-11d3-aa3c-00e0291e4d4f")
        {
            // Registers AboutBox as the about-box delegate, so an about-box request from AxHost is
            // forwarded to the COM object through c, and throws if c is still null.
            base.SetAboutBoxDelegate(new System.Windows.Forms.AxHost.AboutBoxDelegate(AboutBox));
        }

        /// <summary>
        /// Exposes the COM object's own Visible under a separate name, because Visible on the
        /// Control base refers to the host window; the setter here does not touch the base Visible,
        /// so the two are independent.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.BrowsableAttribute(false)]
        public virtual bool CtlVisible
        {
            get
            {
                // The same null check opens the forwarding members: until AttachInterfaces has set
                // c, a call fails with InvalidActiveXStateException naming the member and whether
                // it was a get, a set or a method call, rather than with a NullReferenceException.
                if ((this.c == null))
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("CtlVisible", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.c.Visible;
            }
            set
            {
                if ((this.c == null))
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("CtlVisible", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.c.Visible = value;
            }
        }

        /// <summary>
        /// Read-only: there is no setter, so the value comes only from the COM object.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(9)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.BrowsableAttribute(false)]
        public virtual bool Active
        {
            get
            {
                if ((this.c == null))
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Active", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.c.Active;
            }
        }

        /// <summary>
        /// Unlike the other properties, Enabled never throws for a null c: it overrides the Control
        /// property and falls back to the base value.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(-514)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.BrowsableAttribute(false)]
        public override bool Enabled
        {
            get
            {
                // Reads the COM object only when it is attached and AxHost reports its properties
                // valid; for example, before AttachInterfaces has run, c is null and the getter
                // returns whatever base.Enabled holds.
                if (((this.c != null)
                            && base.PropsValid()))
                {
                    return this.c.Enabled;
                }
                else
                {
                    return base.Enabled;
                }
            }
            set
            {
                // The base value is set first, so it is kept even when c is null; once the COM
                // object exists the value is also pushed to it, and later reads prefer the COM
                // object's copy.
                base.Enabled = value;
                if ((this.c != null))
                {
                    this.c.Enabled = value;
                }
            }
        }

        /// <summary>
        /// Hidden from designer serialization but, unlike CtlVisible and Active, still shown in the
        /// property grid; because nothing is written to generated code, a value must be set at run
        /// time after the control is created.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual string ProductID
        {
            get
            {
                if ((this.c == null))
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ProductID", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.c.ProductID;
            }
            set
            {
                if ((this.c == null))
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ProductID", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.c.ProductID = value;
            }
        }

        /// <summary>
        /// Same designer settings as ProductID; the bool is passed to and read from the COM object
        /// unchanged.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(10)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual bool MakeLicense
        {
            get
            {
                if ((this.c == null))
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("MakeLicense", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.c.MakeLicense;
            }
            set
            {
                if ((this.c == null))
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("MakeLicense", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.c.MakeLicense = value;
            }
        }

        /// <summary>
        /// Forwards to the COM object's Hidden; no code here ties it to CtlVisible or to the base
        /// Control's visibility.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(11)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual bool Hidden
        {
            get
            {
                if ((this.c == null))
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Hidden", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.c.Hidden;
            }
            set
            {
                if ((this.c == null))
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Hidden", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.c.Hidden = value;
            }
        }

        /// <summary>
        /// The custom accessors store handlers in verifiedEvent. Synchronized makes each add or
        /// remove lock on this instance, so concurrent subscriptions on the same control cannot
        /// lose a handler. Delegate.Combine on a null field yields just the new handler, and Remove
        /// of the last handler sets the field back to null.
        /// </summary>
        public event System.EventHandler Verified
        {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                this.verifiedEvent = (System.EventHandler)System.Delegate.Combine(this.verifiedEvent, value);
            }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                this.verifiedEvent = (System.EventHandler)System.Delegate.Remove(this.verifiedEvent, value);
            }
        }

        /// <summary>
        /// Same accessor pattern as Verified, backed by backDateEvent; the remaining events below
        /// repeat it with their own fields.
        /// </summary>
        public event System.EventHandler BackDate
        {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                this.backDateEvent = (System.EventHandler)System.Delegate.Combine(this.backDateEvent, value);
            }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                this.backDateEvent = (System.EventHandler)System.Delegate.Remove(this.backDateEvent, value);
            }
        }

        public event System.EventHandler Running
        {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                this.runningEvent = (System.EventHandler)System.Delegate.Combine(this.runningEvent, value);
            }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                this.runningEvent = (System.EventHandler)System.Delegate.Remove(this.runningEvent, value);
            }
        }

        public event System.EventHandler Missing
        {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                this.missingEvent = (System.EventHandler)System.Delegate.Combine(this.missingEvent, value);
            }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                this.missingEvent = (System.EventHandler)System.Delegate.Remove(this.missingEvent, value);
            }
        }

        public event System.EventHandler Expired
        {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                this.expiredEvent = (System.EventHandler)System.Delegate.Combine(this.expiredEvent, value);
            }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                this.expiredEvent = (System.EventHandler)System.Delegate.Remove(this.expiredEvent, value);
            }
        }

        public event System.EventHandler Illegal
        {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                this.illegalEvent = (System.EventHandler)System.Delegate.Combine(this.illegalEvent, value);
            }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                this.illegalEvent = (System.EventHandler)System.Delegate.Remove(this.illegalEvent, value);
            }
        }

        /// <summary>
        /// Fed by the sink's OnMaxtimes callback, whose name differs from this event only in letter
        /// case.
        /// </summary>
        public event System.EventHandler MaxTimes
        {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                this.maxTimesEvent = (System.EventHandler)System.Delegate.Combine(this.maxTimesEvent, value);
            }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                this.maxTimesEvent = (System.EventHandler)System.Delegate.Remove(this.maxTimesEvent, value);
            }
        }

        public event System.EventHandler Registered
        {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                this.registeredEvent = (System.EventHandler)System.Delegate.Combine(this.registeredEvent, value);
            }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                this.registeredEvent = (System.EventHandler)System.Delegate.Remove(this.registeredEvent, value);
            }
        }

        /// <summary>
        /// Each method below forwards its arguments to the COM object unchanged and returns its
        /// result as is. The wrapper adds only the null check, so exceptions from the COM call are
        /// not caught here and reach the caller.
        /// </summary>
        public virtual void EnhSoftIce()
        {
            if ((this.c == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("EnhSoftIce", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.c.EnhSoftIce();
        }

        public virtual void AntiDump()
        {
            if ((this.c == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("AntiDump", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.c.AntiDump();
        }

        /// <summary>
        /// The int argument is passed through without range checks; its meaning is decided by the
        /// COM object.
        /// </summary>
        public virtual void UseNetWork(int allow)
        {
            if ((this.c == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("UseNetWork", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.c.UseNetWork(allow);
        }

        public virtual void UseBios(int allow)
        {
            if ((this.c == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("UseBios", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.c.UseBios(allow);
        }

        /// <summary>
        /// RevertLicense and ExpireLicense forward their ints as given. The wrapper keeps no state
        /// of its own, so values such as Active or DaysRemaining must be read again from the COM
        /// object afterwards.
        /// </summary>
        public virtual void RevertLicense(int revert)
        {
            if ((this.c == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("RevertLicense", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.c.RevertLicense(revert);
        }

        public virtual void ExpireLicense(int expire)
        {
            if ((this.c == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ExpireLicense", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.c.ExpireLicense(expire);
        }

        /// <summary>
        /// Returns the COM object's double directly, while NumUses and DaysRemaining below return
        /// strings, which callers must parse themselves if they need numbers.
        /// </summary>
        public virtual double DaysInstalled()
        {
            if ((this.c == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("DaysInstalled", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.c.DaysInstalled();
        }

        /// <summary>
        /// mS is forwarded as given; zero or negative values are not checked here.
        /// </summary>
        public virtual void SetTimer(int mS)
        {
            if ((this.c == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetTimer", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.c.SetTimer(mS);
        }

        public virtual void HideScreen(bool screen)
        {
            if ((this.c == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("HideScreen", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.c.HideScreen(screen);
        }

        /// <summary>
        /// A method, distinct from the eight .NET events: it forwards the flag and does not change
        /// the handler fields or the sink connection.
        /// </summary>
        public virtual void Events(bool events)
        {
            if ((this.c == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Events", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.c.Events(events);
        }

        public virtual void AntiCode(bool value)
        {
            if ((this.c == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("AntiCode", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.c.AntiCode(value);
        }

        public virtual string GetCompanyName()
        {
            if ((this.c == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GetCompanyName", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.c.GetCompanyName();
        }

        public virtual string NumUses()
        {
            if ((this.c == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("NumUses", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.c.NumUses();
        }

        public virtual string DaysRemaining()
        {
            if ((this.c == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("DaysRemaining", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.c.DaysRemaining();
        }

        /// <summary>
        /// The string returned by the COM object is passed back as is, with no check for null or
        /// empty.
        /// </summary>
        public virtual string RegisterProduct()
        {
            if ((this.c == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("RegisterProduct", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.c.RegisterProduct();
        }

        /// <summary>
        /// The code string goes straight to the COM object, with no check for null or empty, and
        /// the wrapper keeps no copy of it.
        /// </summary>
        public virtual void SetUnlockCode(string code)
        {
            if ((this.c == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetUnlockCode", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.c.SetUnlockCode(code);
        }

        /// <summary>
        /// Like SetUnlockCode, the name is passed through unchecked; GetUserName below reads it
        /// back from the COM object, not from this wrapper.
        /// </summary>
        public virtual void SetUserName(string userName)
        {
            if ((this.c == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetUserName", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.c.SetUserName(userName);
        }

        public virtual string GetVBOVersion()
        {
            if ((this.c == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GetVBOVersion", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.c.GetVBOVersion();
        }

        public virtual string GetRegNumber()
        {
            if ((this.c == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GetRegNumber", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.c.GetRegNumber();
        }

        public virtual string GetUserName()
        {
            if ((this.c == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GetUserName", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.c.GetUserName();
        }

        /// <summary>
        /// param1 is forwarded unchanged; no range is enforced here.
        /// </summary>
        public virtual void SetOrderButton(int param1)
        {
            if ((this.c == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetOrderButton", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.c.SetOrderButton(param1);
        }

        public virtual void SetPath(string pathName)
        {
            if ((this.c == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetPath", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.c.SetPath(pathName);
        }

        /// <summary>
        /// The int status comes straight from the COM object; the wrapper defines no values for it.
        /// </summary>
        public virtual int GetTrialStatus()
        {
            if ((this.c == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GetTrialStatus", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.c.GetTrialStatus();
        }

        /// <summary>
        /// Also the delegate registered in the constructor, so direct calls and AxHost's about box
        /// both take this path and share its null check.
        /// </summary>
        public virtual void AboutBox()
        {
            if ((this.c == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("AboutBox", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.c.AboutBox();
        }

        /// <summary>
        /// AxHost override that connects the event sink. It uses c, so it depends on
        /// AttachInterfaces having stored the COM object first. Any failure, such as the connection
        /// point not being found, is absorbed by the catch: cookie stays null, the events then
        /// never fire, and the caller sees no error.
        /// </summary>
        protected override void CreateSink()
        {
            try
            {
                // Creates a new sink bound to this control, so callbacks reach this instance's
                // handlers.
                this.d = new LockEventSink(this);
                // Connects the sink through the ILockControlEvents connection point of c; the
                // returned cookie is what DetachSink needs to undo it.
                this.cookie = new System.Windows.Forms.AxHost.ConnectionPointCookie(this.c, this.d, typeof(VBOLock.ILockControlEvents));
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// AxHost override that undoes CreateSink. Any exception, including the one from a null
        /// cookie when CreateSink failed, is absorbed, so detaching never fails outward.
        /// </summary>
        protected override void DetachSink()
        {
            try
            {
                this.cookie.Disconnect();
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// AxHost override that runs once the COM object exists: GetOcx returns it and the cast
        /// gives the typed interface. If the object does not implement ILockControl, the cast
        /// throws, the catch absorbs it, c remains null, and each forwarding member then throws
        /// InvalidActiveXStateException.
        /// </summary>
        protected override void AttachInterfaces()
        {
            try
            {
                this.c = ((VBOLock.ILockControl)(this.GetOcx()));
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Called by LockEventSink, hence internal. The null test skips the call when no handler is
        /// subscribed. Otherwise the handlers run in subscription order on the thread the COM
        /// object used for its callback, and an exception from a handler propagates back into that
        /// callback.
        /// </summary>
        internal void RaiseVerified(object sender, System.EventArgs e)
        {
            if ((this.verifiedEvent != null))
            {
                this.verifiedEvent(sender, e);
            }
        }

        internal void RaiseBackDate(object sender, System.EventArgs e)
        {
            if ((this.backDateEvent != null))
            {
                this.backDateEvent(sender, e);
            }
        }

        internal void RaiseRunning(object sender, System.EventArgs e)
        {
            if ((this.runningEvent != null))
            {
                this.runningEvent(sender, e);
            }
        }

        internal void RaiseMissing(object sender, System.EventArgs e)
        {
            if ((this.missingEvent != null))
            {
                this.missingEvent(sender, e);
            }
        }

        internal void RaiseExpired(object sender, System.EventArgs e)
        {
            if ((this.expiredEvent != null))
            {
                this.expiredEvent(sender, e);
            }
        }

        internal void RaiseIllegal(object sender, System.EventArgs e)
        {
            if ((this.illegalEvent != null))
            {
                this.illegalEvent(sender, e);
            }
        }

        internal void RaiseMaxTimes(object sender, System.EventArgs e)
        {
            if ((this.maxTimesEvent != null))
            {
                this.maxTimesEvent(sender, e);
            }
        }

        /// <summary>
        /// Last of the eight Raise methods; each is paired with one On method of LockEventSink and
        /// one backing field.
        /// </summary>
        internal void RaiseRegistered(object sender, System.EventArgs e)
        {
            if ((this.registeredEvent != null))
            {
                this.registeredEvent(sender, e);
            }
        }
    }

    public partial class LockEventSink : VBOLock.ILockControlEvents
    {
        /// <summary>
        /// Control whose Raise methods receive the callbacks. It is set once in the constructor and
        /// never checked for null here, so the sink must be built with a live control, as
        /// CreateSink does.
        /// </summary>
        private VboLockControl parent;
        public LockEventSink(VboLockControl parent)
        {
            this.parent = parent;
        }

        /// <summary>
        /// The COM object calls these On methods through ILockControlEvents. Each builds a fresh,
        /// empty EventArgs and passes the control, not the sink, as sender, so handlers see the
        /// object they subscribed on.
        /// </summary>
        public virtual void OnVerified()
        {
            System.EventArgs e = new System.EventArgs();
            this.parent.RaiseVerified(this.parent, e);
        }

        public virtual void OnBackDate()
        {
            System.EventArgs e = new System.EventArgs();
            this.parent.RaiseBackDate(this.parent, e);
        }

        public virtual void OnRunning()
        {
            System.EventArgs e = new System.EventArgs();
            this.parent.RaiseRunning(this.parent, e);
        }

        public virtual void OnMissing()
        {
            System.EventArgs e = new System.EventArgs();
            this.parent.RaiseMissing(this.parent, e);
        }

        public virtual void OnExpired()
        {
            System.EventArgs e = new System.EventArgs();
            this.parent.RaiseExpired(this.parent, e);
        }

        public virtual void OnIllegal()
        {
            System.EventArgs e = new System.EventArgs();
            this.parent.RaiseIllegal(this.parent, e);
        }

        /// <summary>
        /// Feeds the MaxTimes event; because the two names differ only in case, a case-sensitive
        /// search for one will not find the other.
        /// </summary>
        public virtual void OnMaxtimes()
        {
            System.EventArgs e = new System.EventArgs();
            this.parent.RaiseMaxTimes(this.parent, e);
        }

        /// <summary>
        /// No data arrives with any callback, so handlers learn only which event fired and can call
        /// the control's methods, such as GetTrialStatus, for more.
        /// </summary>
        public virtual void OnRegistered()
        {
            System.EventArgs e = new System.EventArgs();
            this.parent.RaiseRegistered(this.parent, e);
        }
    }
}
