/*
 * Represents one server-side application and manages its upload locations through the shared API
 * client. Locations are cached in a concurrent dictionary keyed by location Id, but every lookup
 * matches on folder name with a case-insensitive linear scan. The cache is checked first, and the
 * server list is fetched only on a miss. Adds and removes go to the server first and update the
 * cache only after that call returns without throwing. After Dispose, each location method throws
 * ObjectDisposedException.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ServiceFileUploader.Client.Internal;
using ServiceFileUploader.Contracts;

namespace ServiceFileUploader.Client
{
    public class Application : IDisposable
    {
        public string Id { get; }
        public string Name { get; }

        private readonly IApiClient _apiClient;
        /// <summary>
        /// Keyed by location Id. TryAdd keeps the first entry stored for an Id, so a later DTO with
        /// the same Id does not replace it.
        /// </summary>
        private readonly ConcurrentDictionary<string, LocationDto> _locations = new();
        private bool _disposed;

        internal Application(ApplicationDto dto, IApiClient apiClient)
        {
            Id = dto.Id;
            Name = dto.Name;
            _apiClient = apiClient;
        }

        public async Task<LocationDto?> GetLocationAsync(string folder)
        {
            ThrowIfDisposed();
            // The folder match is ordinal and case-insensitive, so asking for "Docs" returns a
            // cached location whose Folder is "docs".
            var cached = _locations.Values.FirstOrDefault(l => string.Equals(l.Folder, folder, StringComparison.OrdinalIgnoreCase));
            if (cached != null) return cached;

            // On a miss the whole list for this application is fetched. With ApiClient, a missing
            // application surfaces as ApiApplicationNotFoundException rather than null.
            var list = await _apiClient.GetLocationsAsync(Id).ConfigureAwait(false);
            if (list == null)
                return null;

            // Entries are cached as the loop goes, and it returns at the first match, so locations
            // after the match are not cached by this call. If none match, all are cached and null
            // is returned.
            foreach (var loc in list)
            {
                _locations.TryAdd(loc.Id, loc);
                if (string.Equals(loc.Folder, folder, StringComparison.OrdinalIgnoreCase))
                {
                    return loc;
                }
            }
            return null;
        }

        /// <summary>
        /// Creates a location carrying only endpoint and scope. Key and secret are sent as their
        /// default values.
        /// </summary>
        public async Task<LocationDto> AddDelegateLocationAsync(string folder, EncryptedString endpoint, EncryptedString scope)
        {
            ThrowIfDisposed();
            var dto = await _apiClient.CreateLocationAsync(
                Id,
                folder,
                endpoint: endpoint,
                key: default,
                scope: scope,
                secret: default
            ).ConfigureAwait(false);

            // Cached only after the server call returned, since CreateLocationAsync throws on any
            // non-success status.
            _locations.TryAdd(dto.Id, dto);
            return dto;
        }

        /// <summary>
        /// Like the delegate variant, but it also sends a secret. Only the key is left at its
        /// default.
        /// </summary>
        public async Task<LocationDto> AddApplicationLocationAsync(string folder, EncryptedString endpoint, EncryptedString scope, EncryptedString secret)
        {
            ThrowIfDisposed();
            var dto = await _apiClient.CreateLocationAsync(
                Id,
                folder,
                endpoint: endpoint,
                key: default,
                scope: scope,
                secret: secret
            ).ConfigureAwait(false);

            _locations.TryAdd(dto.Id, dto);
            return dto;
        }

        /// <summary>
        /// Sends endpoint and key only, leaving scope and secret at their defaults.
        /// </summary>
        public async Task<LocationDto> AddApiManagementLocationAsync(string folder, EncryptedString endpoint, EncryptedString key)
        {
            ThrowIfDisposed();
            var dto = await _apiClient.CreateLocationAsync(
                Id,
                folder,
                endpoint: endpoint,
                key: key,
                scope: default,
                secret: default
            ).ConfigureAwait(false);

            _locations.TryAdd(dto.Id, dto);
            return dto;
        }

        /// <summary>
        /// Deletes the location for a folder, resolving its Id from the cache or else from the
        /// server list. An unknown folder is a silent no-op.
        /// </summary>
        public async Task RemoveLocationAsync(string folder)
        {
            ThrowIfDisposed();
            string? locationId = null;

            var cached = _locations.Values.FirstOrDefault(l => string.Equals(l.Folder, folder, StringComparison.OrdinalIgnoreCase));
            if (cached != null)
            {
                locationId = cached.Id;
            }

            if (locationId == null)
            {
                var locations = await _apiClient.GetLocationsAsync(Id).ConfigureAwait(false);
                var found = locations.FirstOrDefault(locData => string.Equals(locData.Folder, folder, StringComparison.OrdinalIgnoreCase));
                if (found != null)
                {
                    locationId = found.Id;
                    _locations.TryAdd(found.Id, found);
                }
            }

            if (locationId == null)
                return;

            // The cache entry is dropped only after the delete returns. ApiClient treats a 404 as
            // already deleted, so a location removed elsewhere still leaves the cache.
            await _apiClient.DeleteLocationAsync(Id, locationId).ConfigureAwait(false);
            _locations.TryRemove(locationId, out _);
        }

        /// <summary>
        /// Only the location cache is cleared. The API client passed in is left undisposed here,
        /// and calls after the first do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    _locations.Clear();
                }
                _disposed = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void ThrowIfDisposed()
        {
            if (_disposed)
            {
                throw new ObjectDisposedException(nameof(Application));
            }
        }
    }
}
