// ALRENIA.cs and RewardsClient.cs import these namespaces but use nothing from them;
// each holds one empty marker so that the namespace exists.
namespace WelveNix.Api { internal static class ApiNamespace { } }
namespace WelveNix.Api.Rest.Service.Request.Profile { internal static class RequestProfileNamespace { } }
namespace WelveNix.Api.Rest.Service.Response.Profile { internal static class ResponseProfileNamespace { } }
namespace WelveNix.CoreClasses { internal static class CoreClassesNamespace { } }
