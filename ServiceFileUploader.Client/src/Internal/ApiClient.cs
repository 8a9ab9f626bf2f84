/*
 * Implements IApiClient as JSON over HTTP against routes under /api/settings/applications. Each
 * method sends one request and maps particular status codes to specific exception types. Any other
 * non-success status falls back to ApiGeneralException. Bodies are read with default
 * System.Text.Json options. When a body deserializes to null, list methods return an empty list
 * and create methods return a DTO rebuilt from the request values. The wrapped HttpClient is
 * disposed with this object.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using ServiceFileUploader.Contracts;

namespace ServiceFileUploader.Client.Internal
{
    internal class ApiClient : IApiClient
    {
        private readonly HttpClient _httpClient;
        private bool _disposed;

        public ApiClient(string url)
        {
            // Every request path below starts with '/', so it replaces any path part of this base
            // URL. Only scheme, host and port are kept.
            _httpClient = new HttpClient { BaseAddress = new Uri(url) };
        }

        internal ApiClient(HttpClient httpClient)
        {
            _httpClient = httpClient;
        }

        public async Task<List<ApplicationDto>> GetApplicationsAsync()
        {
            var response = await _httpClient.GetAsync("/api/settings/applications");
            if (!response.IsSuccessStatusCode)
                throw new ApiGeneralException("Failed to get applications from REST API.");
            
            var content = await response.Content.ReadAsStreamAsync();
            // A body of JSON null yields an empty list instead of null.
            return await JsonSerializer.DeserializeAsync<List<ApplicationDto>>(content) ?? new List<ApplicationDto>();
        }

        public async Task<ApplicationDto> CreateApplicationAsync(string name)
        {
            // The anonymous type serializes with the lowercase key "name" because default options
            // keep property names as written.
            var json = JsonSerializer.Serialize(new { name = name });
            var content = new StringContent(json, Encoding.UTF8, "application/json");
            var response = await _httpClient.PostAsync("/api/settings/applications", content);
            
            // Checked before the general success test. A 400 is also non-success and would
            // otherwise map to ApiGeneralException.
            if (response.StatusCode == System.Net.HttpStatusCode.BadRequest)
                throw new ApiApplicationValidationException("Application validation failed.");
                
            if (!response.IsSuccessStatusCode)
                throw new ApiGeneralException("Failed to create application via REST API.");
            
            var resultStream = await response.Content.ReadAsStreamAsync();
            // The fallback DTO carries only the requested name, and its Id is left at the DTO's
            // default.
            return await JsonSerializer.DeserializeAsync<ApplicationDto>(resultStream) ?? new ApplicationDto { Name = name };
        }

        public async Task DeleteApplicationAsync(string id)
        {
            var response = await _httpClient.DeleteAsync($"/api/settings/applications/{id}");
            // A 404 counts as already gone, so deleting a missing application returns normally.
            if (response.StatusCode == System.Net.HttpStatusCode.NotFound)
                return;
            if (!response.IsSuccessStatusCode)
                throw new ApiGeneralException("Failed to delete application via REST API.");
        }

        public async Task<List<LocationDto>> GetLocationsAsync(string applicationId)
        {
            var response = await _httpClient.GetAsync($"/api/settings/applications/{applicationId}/locations");
            // Here a 404 means the parent application is missing, not an empty list.
            if (response.StatusCode == System.Net.HttpStatusCode.NotFound)
                throw new ApiApplicationNotFoundException("Application not found.");
            if (!response.IsSuccessStatusCode)
                throw new ApiGeneralException("Failed to get locations from REST API.");
            
            var content = await response.Content.ReadAsStreamAsync();
            return await JsonSerializer.DeserializeAsync<List<LocationDto>>(content) ?? new List<LocationDto>();
        }

        public async Task<LocationDto> CreateLocationAsync(
            string applicationId, 
            string folder, 
            EncryptedString endpoint,
            EncryptedString key = default, 
            EncryptedString scope = default, 
            EncryptedString secret = default)
        {
            // Credentials go out as the Value of each EncryptedString, so whatever form Value
            // holds is what the server receives.
            var payload = new
            {
                folder = folder,
                endpoint = endpoint.Value,
                key = key.Value,
                scope = scope.Value,
                secret = secret.Value
            };
            var json = JsonSerializer.Serialize(payload);
            var content = new StringContent(json, Encoding.UTF8, "application/json");
            var response = await _httpClient.PostAsync($"/api/settings/applications/{applicationId}/locations", content);
            
            // A 400 covers both validation failure and a duplicate location. Callers cannot tell
            // them apart by exception type.
            if (response.StatusCode == System.Net.HttpStatusCode.BadRequest)
                throw new LocationAlreadyExistsException("Location validation failed or already exists.");
            if (response.StatusCode == System.Net.HttpStatusCode.NotFound)
                throw new ApiApplicationNotFoundException("Application not found.");
            if (!response.IsSuccessStatusCode)
                throw new ApiGeneralException("Failed to create location via REST API.");

            var resultStream = await response.Content.ReadAsStreamAsync();
            // The fallback rebuilds the location from the request arguments and has no
            // server-assigned Id.
            return await JsonSerializer.DeserializeAsync<LocationDto>(resultStream) ?? new LocationDto { ApplicationId = applicationId, Folder = folder, Endpoint = endpoint, Key = key, Scope = scope, Secret = secret };
        }

        public async Task DeleteLocationAsync(string applicationId, string locationId)
        {
            var response = await _httpClient.DeleteAsync($"/api/settings/applications/{applicationId}/locations/{locationId}");
            // As with applications, a missing location is treated as already deleted.
            if (response.StatusCode == System.Net.HttpStatusCode.NotFound)
                return;
            if (!response.IsSuccessStatusCode)
                throw new ApiGeneralException("Failed to delete location via REST API.");
        }

        /// <summary>
        /// The HttpClient is disposed even when the caller supplied it through the internal
        /// constructor.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed) return;
            if (disposing)
            {
                _httpClient?.Dispose();
            }
            _disposed = true;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
