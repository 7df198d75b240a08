/*
 * Carries one student's record as plain properties: identity, personal contact details, next of
 * kin, a parent's details, medical notes, admission date, and a birth certificate image with its
 * validation status. It implements IProfile and has no behaviour beyond ToString, which joins
 * first name and surname in the order set by ShowSurnameFirst.
 */
using System;
using System.ComponentModel;

using DatabaseInterface;
using SelnoNor.Profile.Common;

namespace SelnoNor.Profile
{
    /// <summary>
    /// Data only class for a StudentProfile
    /// </summary>
    public class StudentProfile : IProfile
    {

        /// <summary>
        /// Begins at -1, and the Description attribute marks it as the PRIMARY KEY.
        /// </summary>
        [DisplayName("ID")]
        [Description("PRIMARY KEY")]
        public int ID { get; set; } = -1;

        /// <summary>
        /// Strings default to empty rather than null, so a fresh profile's text fields can be
        /// concatenated or compared without null checks.
        /// </summary>
        [DisplayName("Student Ref")]
        public string StudentRef { get; set; } = string.Empty;

        [DisplayName("First Name")]
        public string Firstname { get; set; } = string.Empty;

        [DisplayName("Surname")]
        public string Surname { get; set; } = string.Empty;

        /// <summary>
        /// Gets or Sets the Date of Birth for this StudentProfile
        /// </summary>
        [DisplayName("Date of birth")]
        public DateTime DateOfBirth { get; set; } = DateTime.Now;

        [DisplayName("Address")]
        public string Address { get; set; } = string.Empty;

        [DisplayName("Postcode")]
        public string PostCode { get; set; } = string.Empty;

        [DisplayName("Telephone")]
        public string Telephone { get; set; } = string.Empty;

        [DisplayName("Mobile")]
        public string Mobile { get; set; } = string.Empty;

        [DisplayName("E Mail")]
        public string E_Mail { get; set; } = string.Empty;

        /// <summary>
        /// Next of kin is held as a name and one telephone number, separate from the parent fields
        /// below.
        /// </summary>
        [DisplayName("Next of kin")]
        public string NextOfKin { get; set; } = string.Empty;

        [DisplayName("Next of kin telephone")]
        public string NextOfKinTelephone { get; set; } = string.Empty;

        [DisplayName("Relationship")]
        public string Relationship { get; set; } = string.Empty;

        /// <summary>
        /// Parent fields are separate plain strings, a copy of the contact set rather than a link
        /// to another profile.
        /// </summary>
        [DisplayName("Parent First Name")]
        public string ParentFirstname { get; set; } = string.Empty;

        [DisplayName("Parent Surname")]
        public string ParentSurname { get; set; } = string.Empty;

        [DisplayName("Parent Address")]
        public string ParentAddress { get; set; } = string.Empty;

        [DisplayName("Parent Postcode")]
        public string ParentPostCode { get; set; } = string.Empty;

        [DisplayName("Parent Telephone")]
        public string ParentTelephone { get; set; } = string.Empty;


        [DisplayName("Parent Mobile")]
        public string ParentMobile { get; set; } = string.Empty;

        [DisplayName("Parent E Mail")]
        public string ParentE_Mail { get; set; } = string.Empty;

        [DisplayName("Parent Relationship")]
        public string ParentRelationship { get; set; } = string.Empty;


        [DisplayName("Medical Notes")]
        public string MedicalNotes { get; set; } = string.Empty;

        /// <summary>
        /// Defaults to the moment the object is created, as DateOfBirth does, so an unset date
        /// cannot be told apart from a real one on that day.
        /// </summary>
        [DisplayName("Admittance Date")]
        public DateTime AdmittanceDate { get; set; } = DateTime.Now;

        /// <summary>
        /// Gets or sets the Birth Certificate Image
        /// </summary>
        [DisplayName("Birth Certificate")]
        public byte[] BirthCertificate { get; set; } = { 0 };

        /// <summary>
        /// How to display Show Surname First
        /// </summary>
        public bool ShowSurnameFirst { get; set; }

        /// <summary>
        /// Gets or Sets the identification status of this Birth Certificate
        /// </summary>
        [DisplayName("Valid Birth Certificate")]
        public bool ValidBirthCertificate { get; set; }

        /// <summary>
        /// Plain text, and nothing in this class ties it to a teacher or any other profile.
        /// </summary>
        [DisplayName("Authorized By")]
        public string AuthorizedBy { get; set; } = string.Empty;

        [DisplayName("Student Comments")]
        public string StudentComments { get; set; } = string.Empty;

        /// <summary>
        /// Output the string to represent this StudentProfile
        /// </summary>
        /// <returns>the string that represents this StudentProfile</returns>
        public override string ToString()
        {
            // With ShowSurnameFirst true the surname leads, otherwise the first name does. A
            // single space is always inserted, so an empty name part leaves a leading or trailing
            // space.
            return (this.ShowSurnameFirst) ? this.Surname + " " + this.Firstname : this.Firstname + " " + this.Surname;
        }
    }
}
