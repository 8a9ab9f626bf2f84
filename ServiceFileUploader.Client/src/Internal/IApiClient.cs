/*
 * Declares the asynchronous operations for listing, creating and deleting applications and the
 * storage locations inside each application, and is disposable so an implementation can release
 * what it holds.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using ServiceFileUploader.Contracts;

namespace ServiceFileUploader.Client.Internal
{
	internal interface IApiClient : IDisposable
	{
		internal Task<List<ApplicationDto>> GetApplicationsAsync();
		internal Task<ApplicationDto> CreateApplicationAsync(string name);
		internal Task DeleteApplicationAsync(string id);
		internal Task<List<LocationDto>> GetLocationsAsync(string applicationId);
		/// <summary>
		/// Only the endpoint must be given; key, scope and secret fall back to
		/// default(EncryptedString) when the caller omits them.
		/// </summary>
		internal Task<LocationDto> CreateLocationAsync(string applicationId, string folder, EncryptedString endpoint, EncryptedString key = default, EncryptedString scope = default, EncryptedString secret = default);
		internal Task DeleteLocationAsync(string applicationId, string locationId);
	}
}
