// Stand-in for the Microsoft Store API (Windows.Services.Store), which only a packaged Windows app
// reaches. It answers unpaid: a trial whose ExpirationDate is never set, so it has run out, and no
// updates. Only a test's own call may set another licence, through AppLicense.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Windows.Services.Store {
    public sealed class StoreContext {
        public static StoreAppLicense AppLicense = new StoreAppLicense { IsTrial = true };

        public static StoreContext GetDefault() {
            return new StoreContext();
        }

        public Task<StoreAppLicense> GetAppLicenseAsync() {
            return Task.FromResult(AppLicense);
        }

        public Task<IReadOnlyList<StorePackageUpdate>> GetAppAndOptionalPackageUpdatesAsync() {
            return Task.FromResult<IReadOnlyList<StorePackageUpdate>>(new List<StorePackageUpdate>());
        }
    }

    public sealed class StoreAppLicense {
        public bool IsTrial { get; set; }
        public DateTimeOffset ExpirationDate { get; set; }
    }

    public sealed class StorePackageUpdate { }
}
