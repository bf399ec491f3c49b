/*
 * Declares an internal, read-only set of connection settings: name, access Guid, database, URL,
 * web root, two flags, and separate read and write thread counts.
 */
using System;

namespace SollaRo.Razl.Domain
{
	interface ISitecoreConnectionModel
	{
		string Name
		{
			get;
		}

		Guid AccessGuid
		{
			get;
		}

		string DatabaseName
		{
			get;
		}

		bool InstallAsAPackage
		{
			get;
		}

		bool ReadOnlyConnection
		{
			get;
		}

		string Url
		{
			get;
		}

		string WebRootPath
		{
			get;
		}

		int WriteThreads
		{
			get;
		}

		int ReadThreads
		{
			get;
		}
	}
}
