/*
 * Supplies a home-screen extension whose content is a fixed HTML placeholder page built by
 * GetErrorHtml. The page invites the user to find an add-in and links to a product page and a help
 * page. The product link depends on the session file setting, and the help link depends on the
 * running application's major version.
 */
using System;

using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Plugins;

namespace Autodesk.Pelvotor.Gui.Roamer
{
   public class PlaceholderCoordinationIssesPlugin : Api.Plugins.HomeScreenExtensionPlugin
   {
      public override string GetErrorHtml(HomeScreenError error)
      {
         string sessionFile = PelvoTor.clr.LcUSession.GetWideString("sessionfile");

         // Only the exact value "NAVMAN" picks "man"; any other session file value, including a
         // different letter case, picks "sim", which becomes the end of the product page address.
         string prod_name = sessionFile.Equals("NAVMAN") ? "man" : "sim";

         string url = "https://manage.vendor.example/products/nav" + prod_name;

         // The difference between 2004 and 15, 2005 and 16, 2006 and 17
         int year = Application.Version.RuntimeMajor + 2003;

         // The year is the runtime major version plus 2003, so a major version of 20 puts 2023
         // into the help address.
         string learnMore = string.Format("https://help.vendor.example/view/NAV/{0}/ENU/?guid=GUID-92D8E626-BB61-4CB8-AA46-D9E5A9517D65", year);

         // The localized strings and both addresses are joined into the markup by plain
         // concatenation without encoding, so their text goes into the page exactly as written.
         return @"
               <div style=""
                     text-align: center;
                     font-family: ArtifaktElement, sans-serif;
                     font-weight: normal;
                     padding-top: 255px;"">
                  <h1 style=""
                        font-weight: normal;
                        font-size: 26px;
                        padding-bottom: 10px;"">
                     " + UIStrings.NWIAGetStarted + @"
                  </h1>
                  <img style=""
                        padding: 10px 0px 30px 0px;""
                     src=""nwia-placeholder.png"" />
                  <h2 style=""
                        font-weight: normal;
                        font-size: 18px;
                        width: 640px;
                        margin: 0px auto;"">
                     " + UIStrings.NWIAUsage + @"
                  </h2>
                  <h3 style=""
                        font-size:14px;
                        font-weight: normal;
                        color: #858585;
                        margin-top: 2px;
                        margin-bottom:30px"">
                     " + UIStrings.NWIAFindAddin + @"
                  </h3>
                  <a style=""
                        color: #fff;
                        background-color: #0696d7;
                        border: 1px solid #0696d7;
                        border-radius: 3px;                       
                        font-size:14px; 
                        text-decoration: none;
                        margin-right: 15px;
                        padding: 5px 10px;""
                     href=""" + url + @""" target=""_blank\"" >
                     " + UIStrings.NWIAOpenProductPage + @"
                  </a>
                  <a style=""
                        color: #858585;
                        border: 1px solid #858585;
                        border-radius: 3px;
                        font-size:14px; 
                        text-decoration: none;
                        padding: 5px 10px;""
                     href=""" + learnMore + @""" target=""_blank\"" >
                     " + UIStrings.NWIALearnMore + @"
                  </a>
               </div>      
            ";
      }


      /// <summary>
      /// No frame address, host object or host object name is supplied, because each of the three
      /// returns null.
      /// </summary>
      public override Uri FrameUrl { get { return null; } }
      public override object HostObject { get { return null; } }
      public override string HostObjectName { get { return null; } }
   }
}
