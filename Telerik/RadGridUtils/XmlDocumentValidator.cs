using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Schema;

namespace Telerik.RadGridUtils
{
	internal class XmlDocumentValidator
	{
		protected string validationMessage = string.Empty;

		internal XmlDocumentValidator()
		{
		}

		/// <summary>
		/// This method validates the supplied XML document using the supplied XSD document.
		/// It returns false if any validation error occurred and the last error message is saved into the
		/// LastValidationMessage property.
		/// </summary>
		internal bool ValidateDocument(XmlDocument xmlDoc, XmlTextReader xsdDoc)
		{
			// Clear any previous validation results
			ClearValidationResult();

			// Load xsdDoc into schema collection
			XmlSchemaCollection xmlSchemas = new XmlSchemaCollection();
			xmlSchemas.Add("", xsdDoc);

			// Read xmlDoc as text for XmlValidatingReader
			XmlTextReader xmlReader = new XmlTextReader(new StringReader(xmlDoc.OuterXml));
			xmlReader.XmlResolver = null;

			// Create validating xmlReader
			XmlValidatingReader xmlValidator = new XmlValidatingReader(xmlReader);
			xmlValidator.XmlResolver = null;
			xmlValidator.Schemas.Add(xmlSchemas);

			// Set Handler (which is only called when there IS a validation error!)
			xmlValidator.ValidationEventHandler += new ValidationEventHandler(this.ValidationErrorHandler);

			// Force XmlValidatingReader to read the entire doc and validate it
			while (xmlValidator.Read()) { }

			// Close the reader after validation
			xmlValidator.Close();

			return (!LastValidationFailed);
		}

		/// <summary>
		/// The message recorded for the last validation (i.e. from the validatin 
		/// error handler)
		/// </summary>
		public string LastValidationMessage
		{
			get 
			{
				return validationMessage;
			}
		}

		/// <summary>
		/// Indicates if the last validation test failed.
		/// </summary>
		public bool LastValidationFailed
		{
			get
			{
				return (validationMessage != string.Empty);
			}
		}

		private void ValidationErrorHandler(object sender, ValidationEventArgs args)
		{
			validationMessage = args.Message;
		}

		private void ClearValidationResult()
		{
			validationMessage = string.Empty;
		}
	}
}
