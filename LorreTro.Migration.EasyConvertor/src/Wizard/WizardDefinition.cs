/*
 * Describes a wizard: its title, icon, header image, pages and a shared context object. It also
 * holds an initializer callback that receives the wizard and a completer that reports success and
 * returns a result through an out parameter.
 */
using System;
using System.Drawing;

namespace LorreTro.Migration.EasyConvertor.Wizard
{
    internal delegate bool Completer(Wizard wizard, out object result);

    internal delegate void Initializer(Wizard wizard);

    internal sealed class WizardDefinition : IContextSelector
    {
        public WizardDefinition()
        {
        }

        public string Title { get; set; }

        public Icon WizardIcon { get; set; }

        public Bitmap HeaderImage { get; set; }

        public Initializer InitializeCallback { get; set; }
        public Completer CompletionCallback { get; set; }

        public WizardPage[] Steps { get; set; }

        public object Context { get; set; }

        /// <summary>
        /// Settable here, although IContextSelector only requires a getter.
        /// </summary>
        public Guid SelectionContextId { get; set; }
    }
}
