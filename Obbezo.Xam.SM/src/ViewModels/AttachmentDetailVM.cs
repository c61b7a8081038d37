/*
 * Holds one attachment for a detail page and raises change notifications when it or the optional
 * case is replaced. The attachment comes in through the constructor. The only action pops the page
 * off the navigation stack.
 */
using FormsToolkit;
using Obbezo.Xam.SM.Models.Coordinators;
using Obbezo.Xam.SM.Models.Interfaces;
using Obbezo.Xam.SM.Models.Objects;
using Obbezo.Xam.SM.Models.Objects.Infrastructure;
using Obbezo.Xam.SM.Models.Objects.Interfaces;
using Obbezo.Xam.SM.ViewModels.Base;
using Obbezo.Xam.SM.Views;
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace Obbezo.Xam.SM.ViewModels
{
    public class AttachmentDetailVM : NavigationVM
    {
      
        /// <summary>
        /// Takes only the attachment; the unit of work, repository and error handler are the
        /// constructor's other arguments and are not part of this signature.
        /// </summary>
        public delegate AttachmentDetailVM Factory(Attachment attachment);

        public AttachmentDetailVM(IUnitOfWork uow, ILocalRepository repo, IErrorHandler errorHandler, Attachment attachment ) : base(uow, repo, errorHandler)
        {
            Attachment = attachment;
        }

        #region Properties 
        Attachment _Attachment;

        public Attachment Attachment
        {
            get { return _Attachment; }
            set
            {
                if (Equals(_Attachment, value)) return;
                _Attachment = value;
                OnPropertyChanged(nameof(Attachment));
            }
        }

        CaseModel _Case;

        public CaseModel Case
        {
            get { return _Case; }
            set
            {
                if (Equals(_Case, value)) return;
                _Case = value;
                OnPropertyChanged(nameof(Case));
            }
        }
        #endregion

        #region Commands


        /// <summary>
        /// Each read of this property builds a new Command, and running it awaits PopAsync from the
        /// navigation base.
        /// </summary>
        public ICommand BackCommand =>  new Command( async () =>
        {
            await PopAsync();
        });
        #endregion
    }
}
