/*
 * Backs a form for the contact and case details of an ad-hoc work appointment. LoadData copies the
 * company name from the appointment and the postcode, contact, email and description from its Case
 * into five bindable strings, and a case that already has a description opens read-only. Every
 * string setter also raises a change for CanSubmit, which stays false until all five fields hold
 * text and which the submit command's can-execute check reads. SubmitWorkLog writes the fields
 * back onto the same appointment and Case and hands the appointment to UoW.SubmitAdHocCaseInfo.
 * AmendCommand switches editing back on. Appointment and its Case must be non-null before LoadData
 * or SubmitWorkLog runs.
 */
namespace Obbezo.Xam.SM.ViewModels
{
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;
using Base;
using Models;
using Models.Coordinators;
using Models.Interfaces;
using Models.Objects;
using Models.Objects.Classes;
using Models.Objects.Interfaces;

public class AdHocBasicEntryVM : NavigationVM
{
    public delegate AdHocBasicEntryVM Factory(WorkAppointment app);

    #region Fields

    WorkAppointment app;

    string companyName;
    string postCode;
    string contactName;
    string email;
    string description;

    List<string> validationFields;

    /// <summary>
    /// Backs CanEdit; the constructor starts it as true.
    /// </summary>
    bool editMode;

    #endregion

    #region Properties

    /// <summary>
    /// Gets or sets the appointment.
    /// </summary>
    /// <value>The appointment.</value>
    public WorkAppointment Appointment
    {
        get { return app; }
        set
        {
            if(object.Equals(app, value))
                return;

            app = value;
            OnPropertyChanged();
        }
    }

    public string CompanyName
    {
        get { return companyName; }
        set
        {
            if(string.Equals(companyName, value, StringComparison.Ordinal))
                return;

            companyName = value;
            // CanSubmit has no setter, so each input setter raises its change itself so that
            // anything bound to it reads the new value.
            OnPropertyChanged("CanSubmit");
            OnPropertyChanged();
        }
    }

    public string PostCode
    {
        get { return postCode; }
        set
        {
            if(string.Equals(postCode, value, StringComparison.Ordinal))
                return;

            postCode = value;
            OnPropertyChanged("CanSubmit");
            OnPropertyChanged();
        }
    }

    public string ContactName
    {
        get { return contactName; }
        set
        {
            if(string.Equals(contactName, value, StringComparison.Ordinal))
                return;

            contactName = value;
            OnPropertyChanged("CanSubmit");
            OnPropertyChanged();
        }
    }

    public string Email
    {
        get { return email; }
        set
        {
            if(string.Equals(email, value, StringComparison.Ordinal))
                return;

            email = value;
            OnPropertyChanged("CanSubmit");
            OnPropertyChanged();
        }
    }

    public string Description
    {
        get { return description; }
        set
        {
            if(string.Equals(description, value, StringComparison.Ordinal))
                return;

            description = value;
            OnPropertyChanged("CanSubmit");
            OnPropertyChanged();
        }
    }

    public List<string> ValidationFields
    {
        get { return validationFields; }
        set
        {
            if(object.Equals(validationFields, value))
                return;

            validationFields = value;
            OnPropertyChanged();
        }
    }

    public bool CanEdit
    {
        get { return editMode; }
        set
        {
            if(editMode == value)
                return;

            editMode = value;
            OnPropertyChanged();
        }
    }

    public bool CanSubmit
    {
        get
        {
            // Any non-null, non-empty value counts as filled, including whitespace; for example, a
            // null Email makes Any return true and CanSubmit false.
            return !new string[]
            {
                CompanyName,
                PostCode,
                ContactName,
                Email,
                Description
            }.Any((c) => string.IsNullOrEmpty(c));
        }
    }

    #endregion

    #region Constructor

    /// <summary>
    /// Initializes a new instance of the <see cref="AdHocBasicEntryVM"/> class.
    /// </summary>
    /// <param name="uow">Uow.</param>
    /// <param name="repo">Repo.</param>
    /// <param name="errorHandler">Error handler.</param>
    /// <param name="app">Appointment.</param>
    public AdHocBasicEntryVM(
        IUnitOfWork uow,
        ILocalRepository repo,
        IErrorHandler errorHandler,
        WorkAppointment app) : base(uow, repo, errorHandler)
    {
        // Set on the field, so no change notification is raised for it during construction.
        this.editMode = true;

        Appointment = app;

        // The can-execute check ignores its argument and returns CanSubmit.
        SubmitCommand = new RelayCommand(SubmitWorkLog, (item) => CanSubmit, this);
    }

    #endregion

    #region Methods

    public void LoadData()
    {
        // Editing is only switched off here, never on, so a view model already in read-only mode
        // stays that way when the description is empty.
        if(!string.IsNullOrEmpty(Appointment.Case.Description))
            CanEdit = false;

        // These assignments go through the setters, so a value equal to the current one raises
        // nothing, while a changed one also raises CanSubmit.
        CompanyName = Appointment.CompanyName;
        PostCode = Appointment.Case.LocationPostCode;
        ContactName = Appointment.Case.ContactName;
        Email = Appointment.Case.ContactEmail;
        Description = Appointment.Case.Description;
    }

    public ICommand AmendCommand
    {
        // A new Command is built on each read, and running it only turns CanEdit on; it neither
        // reloads nor submits.
        get { return new Command(() => CanEdit = true); }
    }

    ICommand submitCommand;
    public ICommand SubmitCommand
    {
        get { return submitCommand; }
        set
        {
            if(object.Equals(submitCommand, value))
                return;

            submitCommand = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// Returns void so it can serve as the command's action. Exceptions that escape the awaited
    /// LoadAction are caught below and passed to ErrorHandler with an empty message.
    /// </summary>
    public async void SubmitWorkLog(object nothing)
    {
        try
        {
            await LoadAction(async () =>
            {
                // The appointment is changed before the submit call, so it keeps the edited values
                // even if the submit fails.
                Appointment.CompanyName = CompanyName;
                Appointment.Case.LocationPostCode = PostCode;
                Appointment.Case.ContactName = ContactName;
                Appointment.Case.ContactEmail = Email;
                Appointment.Case.Description = Description;

                // The callback turns editing off. Whether and when it runs is decided by
                // SubmitAdHocCaseInfo.
                await UoW.SubmitAdHocCaseInfo(Appointment, async () => {
                    CanEdit = false;
                });
            }, "Submitting Ad-Hoc Case Information", null);
        }
        catch(Exception e)
        {
            ErrorHandler.HandleError(e, "", false);
        }
    }

    #endregion
}
}
