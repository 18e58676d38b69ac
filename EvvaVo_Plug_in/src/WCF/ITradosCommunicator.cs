/*
 * Declares two WCF service contracts. ITradosCommunicator offers Trados project work: creating,
 * deleting and opening projects, adding source and reference files, reading analysis, publishing,
 * and reading termbase languages. ITradosPluginResponder offers checks, creation of quotes, jobs
 * and invoices, lookups, paged jobs and project-to-job linking. Data crosses the boundary mostly
 * as plain strings, and several calls return a KeyValuePair that pairs a bool with a string or
 * string array.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;

namespace EvvaVo_Plug_in.WCF
{
	[ServiceContract]
	public interface ITradosCommunicator
	{
		[OperationContract]
		bool CheckService();

		[OperationContract]
		string GetProjects();

		/// <summary>
		/// term is the only nullable parameter of CreateProject, so callers may pass null for it.
		/// </summary>
		[OperationContract]
		KeyValuePair<bool, string> CreateProject(string name, string description, string sourceLanguage, string[] targetLanguages, DateTime? term, string folder, bool recursive, string tm, string tb, string tbLangs, string template);

		[OperationContract]
		bool DeleteProject(string projectPath);

		[OperationContract]
		bool OpenProjectInStudio(string projectId);

		[OperationContract]
		bool AddFiles(string projectPath, string[] files);

		[OperationContract]
		bool AddReferenceFiles(string projectPath, string[] files);

		[OperationContract]
		string GetAnalysisFiles(string projectPath, string languageCode);

		[OperationContract]
		string GetAnalysisFromFile(string analysisFile);

		[OperationContract]
		string GetAnalysis(string projectPath);

		[OperationContract]
		KeyValuePair<bool, string> PublishProject(string projectPath, string uri, string user, string password, string organisation);

		[OperationContract]
		KeyValuePair<bool, string[]> RetrieveTermbaseLanguages(string termbasePath);
	}

	[ServiceContract]
	public interface ITradosPluginResponder
	{
		[OperationContract]
		bool CheckService();

		[OperationContract]
		bool JobExists(string id);

		[OperationContract]
		KeyValuePair<bool, string> CreateQuote(string projectInfoSerialized);

		[OperationContract]
		KeyValuePair<bool, string> CreateJob(string projectInfoSerialized);

		[OperationContract]
		KeyValuePair<bool, string> CreateInvoice(string projectInfoSerialized);

		[OperationContract]
		string GetProjects();

		[OperationContract]
		string GetCustomers();

		[OperationContract]
		string GetServiceTypes();

		[OperationContract]
		string GetCurrencies();

		[OperationContract]
		string GetFields();

		/// <summary>
		/// GetJobs takes a page number, so each call returns one page of jobs rather than the full
		/// list.
		/// </summary>
		[OperationContract]
		string GetJobs(int page);

		/// <summary>
		/// The job id is a Guid here, while JobExists takes it as a string.
		/// </summary>
		[OperationContract]
		bool LinkProjectWithJob(Guid id, string projectId, string projectPath);
	}
}
