/*
 * Builds the wizard's first step: a greeting label, a Next button and an Exit button. At
 * construction, the label's resource text is filled with the running assembly's version. Button
 * clicks are raised again as the control's own NextButtonClick and ExitButtonClick events, with
 * the control as sender. ProcessEnterEvent lets the host form trigger the Next path from the
 * keyboard.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;


namespace MACManager
{
    public class GreetingView : System.Windows.Forms.UserControl
    {
        #region Private data members

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button nextButton;
        /// <summary>
        /// Backing delegate for NextButtonClick; it stays null until a handler is added, which is
        /// why nextButton_Click tests it before invoking.
        /// </summary>
        private System.EventHandler nextButtonClick;
        private System.EventHandler exitButtonClick;
        private System.Windows.Forms.Label greetingLabel;
        #endregion

        #region Construction and destruction
        public event System.EventHandler NextButtonClick
        {
            // Synchronized takes a lock on this instance, so concurrent add or remove calls cannot
            // lose a handler while the delegate is being combined.
            [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                nextButtonClick += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                nextButtonClick -= value;
            }
        }
        public event System.EventHandler ExitButtonClick
        {
            [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                exitButtonClick += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                exitButtonClick -= value;
            }
        }
        
        protected override void Dispose( bool disposing )
        {
            if( disposing && (components != null) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Only nextButton and greetingLabel are kept as fields, because later code touches them;
        /// the Exit button and the second label live only in this method once they are parented to
        /// the control.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.Button exitButton;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GreetingView));
            this.nextButton = new System.Windows.Forms.Button();
            this.greetingLabel = new System.Windows.Forms.Label();
            exitButton = new System.Windows.Forms.Button();
            System.Windows.Forms.Label nextLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // exitButton
            // 
            resources.ApplyResources(exitButton, "exitButton");
            exitButton.Name = "exitButton";
            exitButton.UseVisualStyleBackColor = true;
            exitButton.Click += new System.EventHandler(this.exitButton_Click);
            // 
            // nextLabel
            // 
            resources.ApplyResources(nextLabel, "nextLabel");
            nextLabel.Name = "nextLabel";
            // 
            // nextButton
            // 
            resources.ApplyResources(this.nextButton, "nextButton");
            this.nextButton.Name = "nextButton";
            this.nextButton.UseVisualStyleBackColor = true;
            this.nextButton.Click += new System.EventHandler(this.nextButton_Click);
            // 
            // greetingLabel
            // 
            resources.ApplyResources(this.greetingLabel, "greetingLabel");
            this.greetingLabel.Name = "greetingLabel";
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(nextLabel);
            this.Controls.Add(this.greetingLabel);
            this.Controls.Add(this.nextButton);
            this.Controls.Add(exitButton);
            this.Name = "GreetingView";
            this.ResumeLayout(false);
        }

        public GreetingView()
        {
            InitializeComponent();

            // The resource text serves as a composite format string, and its placeholder receives
            // the four-part assembly version. A stray brace in that text would make String.Format
            // throw here, during construction.
            greetingLabel.Text = String.Format( greetingLabel.Text,
                   (System.Reflection.Assembly.GetExecutingAssembly()).GetName().Version.ToString() );
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Runs the same code as a Next click, so Enter in the host form behaves like the button;
        /// it does nothing when no handler is attached.
        /// </summary>
        public void ProcessEnterEvent()
        {
            nextButton_Click( this, new System.EventArgs() );
        }
        #endregion

        #region nextButton_Click and exitButton_Click handlers
        
        private void nextButton_Click( object sender, System.EventArgs e )
        {
            if( nextButtonClick != null )
            {
                // Sender is the view rather than the button, so one host handler can tell which
                // view raised the event.
                nextButtonClick( this, new System.EventArgs() );
            }
        }

        private void exitButton_Click( object sender, System.EventArgs e )
        {
            if( exitButtonClick != null )
            {
                exitButtonClick( this, new System.EventArgs() );
            }
        }
        
        #endregion

    }
}
