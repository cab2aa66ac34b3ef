using System.Web.UI;

[assembly: WebResource("ZendeRio.Web.UI.Script.js", "text/javascript")]
