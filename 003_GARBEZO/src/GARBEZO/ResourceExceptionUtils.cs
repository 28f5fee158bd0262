/*
 * Builds a readable diagnosis and an error code for a failed asset load. It inspects the resource
 * manager's registry, the asset's request, its bundle, the bundle's web request and the download
 * cache. Much of that state is private, so it is read by reflection, with the FieldInfo and
 * MethodInfo handles looked up on first use and cached in static fields.
 * CreateUObjectLoadException wraps the diagnosis in an exception and falls back to UNKNOWN if the
 * diagnosis itself throws.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using GARBEZO.ResourceManagement;

namespace GARBEZO {
    public static class ResourceExceptionUtils
    {
        /// <summary>
        /// A null handle means the member has not been found; the ??= lookups retry on the next
        /// call, and the related detail is meanwhile reported as null, 0 or unknown.
        /// </summary>
        private static FieldInfo sBundleManagerBundlesField;
        private static FieldInfo sPackageAssetAsyncAssetBundleRequestField;
        private static FieldInfo sPackageAssetAsyncLoadStateField;
        private static FieldInfo sBundleAsyncWebRequestField;
        private static FieldInfo sWebRequestHandlerField;
        private static MethodInfo sIsVersionCachedMethod;

        public static UObjectLoadException CreateUObjectLoadException(Type type, string assetPath, string message, Exception innerException = null)
        {
            try
            {
                (string errorMessage, ResourceLoadErrorCode errorCode) = GetUObjectLoadExceptionInfo(type, assetPath, message);
                // The caller's inner exception is attached only when one was given.
                return innerException != null
                    ? new UObjectLoadException(type, assetPath, errorCode, errorMessage, innerException)
                    : new UObjectLoadException(type, assetPath, errorCode, errorMessage);
            }
            catch (Exception ex)
            {
                // If building the diagnosis throws, the code becomes UNKNOWN and the caller's
                // message is kept after a fixed prefix. The diagnosis exception becomes the inner
                // exception in place of the caller's.
                var errorMessage = string.IsNullOrEmpty(message) ? "Create Exception." : "Create Exception. " + message; 
                return new UObjectLoadException(type, assetPath, ResourceLoadErrorCode.UNKNOWN, errorMessage, ex);
            }
        }

        public static (string, ResourceLoadErrorCode) GetUObjectLoadExceptionInfo(Type type, string assetPath, string message = null)
        {
            // The message grows left to right, e.g. "Type: UnityEngine.GameObject, AssetPath:
            // a/b.prefab, BundleCount: 12, ErrorCode: ASSET_NOT_FOUND. timeout" when the path is
            // not registered.
            var sb = new StringBuilder(1024);
            sb.Append("Type: ").Append(type)
                .Append(", AssetPath: ").Append(assetPath)
                .Append(", BundleCount: ").Append(GetBundleCount());
            // Empty path gives ASSET_PATH_EMPTY, and an unregistered path gives ASSET_NOT_FOUND. A
            // loaded object of the wrong type gives ASSET_TYPE_NOT_MATCH. With no loaded object,
            // the result depends on the private request field: a Bundle there leads to the bundle
            // checks, anything else gives ASSET_REQUEST_NULL.
            var errorCode = ResourceLoadErrorCode.UNKNOWN;

            if (!string.IsNullOrEmpty(assetPath))
            {
                if (ResourceMgr.AllAssets.GetValueOrDefault(assetPath) is {} asset)
                {
                    sb.Append(", ");
                    AppendAssetInfo(asset, sb);
                    if (asset.asset)
                    {
                        // A loaded object of a compatible type leaves the code UNKNOWN.
                        if (!type.IsAssignableFrom(asset.asset.GetType()))
                        {
                            errorCode = ResourceLoadErrorCode.ASSET_TYPE_NOT_MATCH;
                        }
                    }
                    else if (typeof(Asset).GetField("request", BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(asset) is Bundle bundle)
                    {
                        // The private request field is looked up on every call rather than cached;
                        // bundle and cache details are appended only when it holds a Bundle.
                        sb.Append(", ");
                        AppendBundleInfo(bundle, sb);
                        sb.Append(", ");
                        AppendBundleCacheInfo(bundle.name, sb);
                        // A bundle that has its AssetBundle points at the object load
                        // (ASSET_OBJECT_NULL); otherwise the bundle itself failed
                        // (ASSET_BUNDLE_NULL).
                        errorCode = bundle.assetBundle ? ResourceLoadErrorCode.ASSET_OBJECT_NULL : ResourceLoadErrorCode.ASSET_BUNDLE_NULL;
                    }
                    else
                    {
                        errorCode = ResourceLoadErrorCode.ASSET_REQUEST_NULL;
                    }
                }
                else
                {
                    errorCode = ResourceLoadErrorCode.ASSET_NOT_FOUND;
                }
            }
            else
            {
                errorCode = ResourceLoadErrorCode.ASSET_PATH_EMPTY;
            }

            // The code is always appended, and the caller's message, if any, goes last.
            sb.Append(", ErrorCode: ").Append(errorCode.ToString());
            if (!string.IsNullOrEmpty(message))
            {
                sb.Append(". ").Append(message);
            }

            return (sb.ToString(), errorCode);
        }

        private static int GetBundleCount()
        {
            sBundleManagerBundlesField ??=
                typeof(BundleManager).GetField("m_Bundles", BindingFlags.Static | BindingFlags.NonPublic);
            // Counts the private static bundle dictionary, giving 0 when the field or its value is
            // missing; the cast assumes the field holds an IDictionary.
            return sBundleManagerBundlesField?.GetValue(null) is {} bundles ? 
                ((System.Collections.IDictionary)bundles).Count : 0;
        }

        /// <summary>
        /// Writes one brace-delimited block. Only BundleAsync adds a nested webRequest block, with
        /// a handler block inside it when the private Handler field is set.
        /// </summary>
        private static void AppendBundleInfo(Bundle bundle, StringBuilder sb)
        {
            sb.Append("Bundle: {")
                .Append("type: ").Append(bundle.GetType())
                .Append(", name: ").Append(bundle.name)
                .Append(", isDone: ").Append(bundle.isDone);

            if (!string.IsNullOrEmpty(bundle.error))
            {
                sb.Append(", error:").Append(bundle.error);
            }

            if (bundle is BundleAsync bundleAsync)
            {
                sBundleAsyncWebRequestField ??=
                    typeof(BundleAsync).GetField("m_WebRequest", BindingFlags.Instance | BindingFlags.NonPublic);
                if (sBundleAsyncWebRequestField?.GetValue(bundleAsync) is WebRequest webRequest)
                {
                    sb.Append(", webRequest: {")
                        .Append("isDone: ").Append(webRequest.IsDone)
                        .Append(", result: ").Append(webRequest.Result.ToString());
                    
                    sWebRequestHandlerField ??=
                        typeof(WebRequest).GetField("Handler", BindingFlags.Instance | BindingFlags.NonPublic);
                    if (sWebRequestHandlerField?.GetValue(webRequest) is IWebRequestHandler webRequestHandler)
                    {
                        sb.Append(", handler: {")
                            .Append("type: ").Append(webRequestHandler.GetType())
                            .Append(", ab: ").Append(webRequestHandler.AssetBundle ? webRequestHandler.AssetBundle.name : "null")
                            .Append("}");
                    }
                    else
                    {
                        sb.Append(", handler: null");
                    }
                    sb.Append("}");
                }
                else
                {
                    sb.Append(", webRequest: null");
                }
            }
            sb.Append("}");
        }

        /// <summary>
        /// Only PackageAssetAsync adds request and load state; other asset types write just their
        /// type.
        /// </summary>
        private static void AppendAssetInfo(Asset asset, StringBuilder sb)
        {
            sb.Append("Asset: {")
                .Append("type: ").Append(asset.GetType());
            if (asset is PackageAssetAsync packageAssetAsync)
            {
                sPackageAssetAsyncAssetBundleRequestField ??=
                    typeof(PackageAssetAsync).GetField("m_AssetBundleRequest", BindingFlags.Instance | BindingFlags.NonPublic);
                if (sPackageAssetAsyncAssetBundleRequestField?.GetValue(packageAssetAsync) 
                    is UnityEngine.AssetBundleRequest assetBundleRequest)
                {
                    sb.Append(", request: {");
                    sb.Append("isDone: ").Append(assetBundleRequest.isDone)
                        .Append("}");
                }
                else
                {
                    sb.Append(", request: null");
                }

                sPackageAssetAsyncLoadStateField ??=
                    typeof(PackageAssetAsync).GetField("m_LoadState", BindingFlags.Instance | BindingFlags.NonPublic);
                // A missing field reads as 0, the same as a stored 0.
                var loadState = (int)(sPackageAssetAsyncLoadStateField?.GetValue(packageAssetAsync) ?? 0);
                sb.Append(", loadState: ").Append(loadState);
            }
            
            sb.Append("}");
        }

        private static void AppendBundleCacheInfo(string bundleName, StringBuilder sb)
        {
            // Resolves a public static IsVersionCached(string, out string, out bool) on
            // CacheWatcher from the assembly that defines BundleManager, matching the exact
            // parameter types.
            sIsVersionCachedMethod ??= typeof(BundleManager).Assembly
                .GetType("GARBEZO.ResourceManagement.CacheWatcher")?
                .GetMethod("IsVersionCached", 
                BindingFlags.Static | BindingFlags.Public, 
                null, new [] {typeof(string), typeof(string).MakeByRefType(), typeof(bool).MakeByRefType()}, null);
            var bundlePath = BundleUtility.GetBundleUrl(bundleName);
            if (BundleManager.IsInternalBundle(bundleName))
            {
                bundlePath = "file:///" + BundleUtility.GetInternalPath(bundleName);
            }

            var hash = BundleManager.GetHash128(bundleName);
            // The local cache path is derived from that URL and the bundle's Hash128.
            var filePath = DownloadUtil.GetCacheFilePath(bundlePath, hash);
            
            // Without the method, cache presence is reported as "unknown", but the URL, hash and
            // path are still written.
            if (sIsVersionCachedMethod == null)
            {
                sb.Append("Cache: {")
                    .Append("url: ").Append(bundlePath)
                    .Append(", hash: ").Append(hash.ToString())
                    .Append(", localPath: ").Append(filePath)
                    .Append(", isCached: ").Append("unknown")
                    .Append("}");
                return;
            }
            
            // Invoke writes the two out values back into args[1] and args[2], which are then
            // appended as outHash and dataExists.
            var args = new object[] {filePath, null, null};
            var isCached = (bool)sIsVersionCachedMethod.Invoke(null, args);

            sb.Append("Cache: {")
                .Append("url: ").Append(bundlePath)
                .Append(", hash: ").Append(hash.ToString())
                .Append(", localPath: ").Append(filePath)
                .Append(", outHash: ").Append(args[1])
                .Append(", dataExists: ").Append(args[2])
                .Append(", isCached: ").Append(isCached)
                .Append("}");
        }
    }
}
