/*
 * Answers the two report calls of ITmanService with fixed content, by parsing embedded JSON text
 * with Newtonsoft.Json and wrapping each result in an observable that emits one value and then
 * completes. GetReportParameter turns the first literal into a Parameter that describes a report's
 * columns, input parameters, filterable subjects and filter operators. GetReportData turns the
 * second literal into a ReportData holding one page of rows. Neither method reads its arguments,
 * so every report name, version, locale and post body yields the same content. The class keeps no
 * mutable state, so the two methods can be called in any order and any number of times.
 */
using System;
using System.Reactive.Linq;
using Newtonsoft.Json;
using Quaranor.Core.Models.Reports;


namespace Quaranor.Core.Services
{
    /// <summary>
    /// Only const strings back this class and no constructor is declared, so an instance needs no
    /// setup before either method is called. Callers subscribe to the returned sequences rather
    /// than awaiting them; each sequence delivers a single parsed object followed by completion,
    /// with no retry, caching or shared state between calls.
    /// </summary>
    public class MockTmanService : ITmanService
    {
        /// <summary>
        /// Inside this verbatim literal each doubled quote becomes one quote and backslashes pass
        /// through unchanged, so the JSON parser turns \\d into \d. The validation pattern
        /// therefore reaches the model as (^$|^\d+\.\d{3}$|...), which accepts an empty value, or
        /// for example 9533714.001 through its second alternative. The top-level sections are
        /// columns (key, label, value type), params (four report inputs with defaults, options and
        /// validations), queryBuilderParams (filterable subjects with their value types),
        /// queryBuilderTypeOptions (verbs allowed per value type, with predicates 1 for
        /// single-operand verbs, 2 for between, 0 for existence and yes/no checks, -1 for in and
        /// notIn) and visibleSheetColumns.
        /// </summary>
        private const string JsonGetReportParameter = @"
{
    ""columns"": [
        {
            ""column"": ""address1"",
            ""display"": ""Address"",
            ""type"": ""string""
        },
        {
            ""column"": ""address2"",
            ""display"": ""Address 2"",
            ""type"": ""string""
        },
        {
            ""column"": ""apoAmt"",
            ""display"": ""Estimated Auto Order Volume"",
            ""type"": ""number""
        },
        {
            ""column"": ""apoCycle"",
            ""display"": ""Next Auto Order Cycle"",
            ""type"": ""number""
        },
        {
            ""column"": ""applicationDate"",
            ""display"": ""Application Date"",
            ""type"": ""date""
        },
        {
            ""column"": ""assocCnt"",
            ""display"": ""Associate Count"",
            ""type"": ""number""
        },
        {
            ""column"": ""autoshipCancelDate"",
            ""display"": ""Auto Order Cancel Date"",
            ""type"": ""date""
        },
        {
            ""column"": ""autoshipEntryDate"",
            ""display"": ""AO Start Date"",
            ""type"": ""date""
        },
        {
            ""column"": ""autoshipOnHold"",
            ""display"": ""Autoships On Hold"",
            ""type"": ""boolean""
        },
        {
            ""column"": ""bcCnt"",
            ""display"": ""Business Center Count"",
            ""type"": ""number""
        },
        {
            ""column"": ""bcIndex"",
            ""display"": ""Business Center Index"",
            ""type"": ""number""
        },
        {
            ""column"": ""businessCenterNum"",
            ""display"": ""Business Center"",
            ""type"": ""string""
        },
        {
            ""column"": ""cancelDt"",
            ""display"": ""Cancel Date"",
            ""type"": ""date""
        },
        {
            ""column"": ""carryOverLeft"",
            ""display"": ""Rollover Left"",
            ""type"": ""number""
        },
        {
            ""column"": ""carryOverRight"",
            ""display"": ""Rollover Right"",
            ""type"": ""number""
        },
        {
            ""column"": ""city"",
            ""display"": ""City"",
            ""type"": ""string""
        },
        {
            ""column"": ""country"",
            ""display"": ""Country"",
            ""type"": ""string""
        },
        {
            ""column"": ""currency"",
            ""display"": ""Currency"",
            ""type"": ""string""
        },
        {
            ""column"": ""customerId"",
            ""display"": ""Customer Id"",
            ""type"": ""number""
        },
        {
            ""column"": ""customerType"",
            ""display"": ""Customer Type"",
            ""type"": ""string""
        },
        {
            ""column"": ""distName"",
            ""display"": ""Full Name"",
            ""type"": ""string""
        },
        {
            ""column"": ""dlmAccess"",
            ""display"": ""On Income Maximizer"",
            ""type"": ""number""
        },
        {
            ""column"": ""email"",
            ""display"": ""Email"",
            ""type"": ""string""
        },
        {
            ""column"": ""email2"",
            ""display"": ""Email Address 2"",
            ""type"": ""string""
        },
        {
            ""column"": ""estDollars"",
            ""display"": ""Estimated CVP"",
            ""type"": ""number""
        },
        {
            ""column"": ""estDollarsSum"",
            ""display"": ""Estimated CVP Sum"",
            ""type"": ""number""
        },
        {
            ""column"": ""execTitleFlag"",
            ""display"": ""Executive"",
            ""type"": ""boolean""
        },
        {
            ""column"": ""firstName"",
            ""display"": ""First Name"",
            ""type"": ""string""
        },
        {
            ""column"": ""followMeImage"",
            ""display"": ""Follow Me"",
            ""type"": ""image""
        },
        {
            ""column"": ""language"",
            ""display"": ""Language"",
            ""type"": ""string""
        },
        {
            ""column"": ""lastCheckDate"",
            ""display"": ""Last Check Date"",
            ""type"": ""date""
        },
        {
            ""column"": ""lastInvoiceDt"",
            ""display"": ""Last Purchase Date"",
            ""type"": ""date""
        },
        {
            ""column"": ""lastName"",
            ""display"": ""Last Name"",
            ""type"": ""string""
        },
        {
            ""column"": ""lbqDate"",
            ""display"": ""Leadership Bonus Date"",
            ""type"": ""date""
        },
        {
            ""column"": ""leftAutoOrder"",
            ""display"": ""Left AO"",
            ""type"": ""number""
        },
        {
            ""column"": ""leftTotal"",
            ""display"": ""Left Total"",
            ""type"": ""number""
        },
        {
            ""column"": ""mtdSponsored"",
            ""display"": ""MTD Sponsored"",
            ""type"": ""number""
        },
        {
            ""column"": ""nextAPO"",
            ""display"": ""Next Auto Order Date"",
            ""type"": ""date""
        },
        {
            ""column"": ""numOnAPO"",
            ""display"": ""Auto Order Count"",
            ""type"": ""number""
        },
        {
            ""column"": ""onAutoShip"",
            ""display"": ""On Auto Order"",
            ""type"": ""boolean""
        },
        {
            ""column"": ""onAutoShipInt"",
            ""display"": ""AO Personal Count"",
            ""type"": ""number""
        },
        {
            ""column"": ""originalSponsor"",
            ""display"": ""Original Sponsor"",
            ""type"": ""number""
        },
        {
            ""column"": ""pcCnt"",
            ""display"": ""PC Count"",
            ""type"": ""number""
        },
        {
            ""column"": ""pctHomeCvp"",
            ""display"": ""% Home SVP"",
            ""type"": ""string""
        },
        {
            ""column"": ""pctOnAPO"",
            ""display"": ""% On Auto Order"",
            ""type"": ""percent""
        },
        {
            ""column"": ""phoneDay"",
            ""display"": ""Phone Day"",
            ""type"": ""string""
        },
        {
            ""column"": ""phoneMobile"",
            ""display"": ""Mobile"",
            ""type"": ""string""
        },
        {
            ""column"": ""phoneNight"",
            ""display"": ""Phone Night"",
            ""type"": ""string""
        },
        {
            ""column"": ""phoneOther"",
            ""display"": ""Other Phone"",
            ""type"": ""string""
        },
        {
            ""column"": ""pointsToCheck"",
            ""display"": ""Volume Needed"",
            ""type"": ""number""
        },
        {
            ""column"": ""progressStatus"",
            ""display"": ""Progress Status"",
            ""type"": ""string""
        },
        {
            ""column"": ""pvamt"",
            ""display"": ""PV Amount"",
            ""type"": ""number""
        },
        {
            ""column"": ""qualificationDate"",
            ""display"": ""Qual Date"",
            ""type"": ""date""
        },
        {
            ""column"": ""renewalDate"",
            ""display"": ""Renewal Date"",
            ""type"": ""date""
        },
        {
            ""column"": ""rightAutoOrder"",
            ""display"": ""Right AO"",
            ""type"": ""number""
        },
        {
            ""column"": ""rightTotal"",
            ""display"": ""Right Total"",
            ""type"": ""number""
        },
        {
            ""column"": ""side"",
            ""display"": ""Side"",
            ""type"": ""string""
        },
        {
            ""column"": ""sponsorBusCenter"",
            ""display"": ""Placement"",
            ""type"": ""string""
        },
        {
            ""column"": ""sponsorCustomerId"",
            ""display"": ""Sponsor Customer Id"",
            ""type"": ""number""
        },
        {
            ""column"": ""sponsorId"",
            ""display"": ""Sponsor Id"",
            ""type"": ""number""
        },
        {
            ""column"": ""state"",
            ""display"": ""State/Prov"",
            ""type"": ""string""
        },
        {
            ""column"": ""status"",
            ""display"": ""Status"",
            ""type"": ""string""
        },
        {
            ""column"": ""titleCode"",
            ""display"": ""Title"",
            ""type"": ""string""
        },
        {
            ""column"": ""titleDate"",
            ""display"": ""Title Date"",
            ""type"": ""date""
        },
        {
            ""column"": ""treeLevel"",
            ""display"": ""Tree Level"",
            ""type"": ""number""
        },
        {
            ""column"": ""volumeLeft"",
            ""display"": ""Volume Left"",
            ""type"": ""number""
        },
        {
            ""column"": ""volumeRight"",
            ""display"": ""Volume Right"",
            ""type"": ""number""
        },
        {
            ""column"": ""volumesPeriodEnd"",
            ""display"": ""Commission Period"",
            ""type"": ""date""
        },
        {
            ""column"": ""weeksSinceApplication"",
            ""display"": ""Weeks Since App Date"",
            ""type"": ""number""
        },
        {
            ""column"": ""wtdSponsored"",
            ""display"": ""WTD Sponsored"",
            ""type"": ""number""
        },
        {
            ""column"": ""ytdSponsored"",
            ""display"": ""YTD Sponsored"",
            ""type"": ""number""
        },
        {
            ""column"": ""zip"",
            ""display"": ""Zip/Postal Code"",
            ""type"": ""string""
        }
    ],
    ""params"": [
        {
            ""default"": null,
            ""displayName"": ""Start With Associate ID"",
            ""isList"": true,
            ""name"": ""startBusinessCenter"",
            ""required"": true,
            ""type"": ""string"",
            ""validations"": [
                {
                    ""caseInsensitive"": false,
                    ""message"": ""The given ID is not in your downline"",
                    ""pattern"": ""(^$|^\\d+\\.\\d{3}$|^9999-\\d+\\.\\d{3}$|^9999-\\d+$)"",
                    ""type"": ""regex""
                }
            ]
        },
        {
            ""default"": -1,
            ""displayName"": ""Commission Period"",
            ""isList"": false,
            ""name"": ""weeksBackDate"",
            ""options"": [
                {
                    ""display"": ""Current Week"",
                    ""key"": -1
                },
                {
                    ""display"": 1429941599000,
                    ""key"": 1429941599000
                },
                {
                    ""display"": 1429336799000,
                    ""key"": 1429336799000
                },
                {
                    ""display"": 1428731999000,
                    ""key"": 1428731999000
                },
                {
                    ""display"": 1428127199000,
                    ""key"": 1428127199000
                },
                {
                    ""display"": 1427522399000,
                    ""key"": 1427522399000
                },
                {
                    ""display"": 1426917599000,
                    ""key"": 1426917599000
                },
                {
                    ""display"": 1426312799000,
                    ""key"": 1426312799000
                },
                {
                    ""display"": 1425711599000,
                    ""key"": 1425711599000
                },
                {
                    ""display"": 1425106799000,
                    ""key"": 1425106799000
                },
                {
                    ""display"": 1424501999000,
                    ""key"": 1424501999000
                },
                {
                    ""display"": 1423897199000,
                    ""key"": 1423897199000
                },
                {
                    ""display"": 1423292399000,
                    ""key"": 1423292399000
                },
                {
                    ""display"": 1422687599000,
                    ""key"": 1422687599000
                },
                {
                    ""display"": 1422082799000,
                    ""key"": 1422082799000
                },
                {
                    ""display"": 1421477999000,
                    ""key"": 1421477999000
                },
                {
                    ""display"": 1420873199000,
                    ""key"": 1420873199000
                },
                {
                    ""display"": 1420268399000,
                    ""key"": 1420268399000
                },
                {
                    ""display"": 1419663599000,
                    ""key"": 1419663599000
                },
                {
                    ""display"": 1419058799000,
                    ""key"": 1419058799000
                },
                {
                    ""display"": 1418453999000,
                    ""key"": 1418453999000
                },
                {
                    ""display"": 1417849199000,
                    ""key"": 1417849199000
                },
                {
                    ""display"": 1417244399000,
                    ""key"": 1417244399000
                },
                {
                    ""display"": 1416639599000,
                    ""key"": 1416639599000
                },
                {
                    ""display"": 1416034799000,
                    ""key"": 1416034799000
                },
                {
                    ""display"": 1415429999000,
                    ""key"": 1415429999000
                },
                {
                    ""display"": 1414821599000,
                    ""key"": 1414821599000
                },
                {
                    ""display"": 1414216799000,
                    ""key"": 1414216799000
                },
                {
                    ""display"": 1413611999000,
                    ""key"": 1413611999000
                },
                {
                    ""display"": 1413007199000,
                    ""key"": 1413007199000
                },
                {
                    ""display"": 1412402399000,
                    ""key"": 1412402399000
                },
                {
                    ""display"": 1411797599000,
                    ""key"": 1411797599000
                },
                {
                    ""display"": 1411192799000,
                    ""key"": 1411192799000
                },
                {
                    ""display"": 1410587999000,
                    ""key"": 1410587999000
                },
                {
                    ""display"": 1409983199000,
                    ""key"": 1409983199000
                },
                {
                    ""display"": 1409378399000,
                    ""key"": 1409378399000
                },
                {
                    ""display"": 1408773599000,
                    ""key"": 1408773599000
                },
                {
                    ""display"": 1408168799000,
                    ""key"": 1408168799000
                },
                {
                    ""display"": 1407563999000,
                    ""key"": 1407563999000
                },
                {
                    ""display"": 1406959199000,
                    ""key"": 1406959199000
                },
                {
                    ""display"": 1406354399000,
                    ""key"": 1406354399000
                },
                {
                    ""display"": 1405749599000,
                    ""key"": 1405749599000
                },
                {
                    ""display"": 1405144799000,
                    ""key"": 1405144799000
                },
                {
                    ""display"": 1404539999000,
                    ""key"": 1404539999000
                },
                {
                    ""display"": 1403935199000,
                    ""key"": 1403935199000
                },
                {
                    ""display"": 1403330399000,
                    ""key"": 1403330399000
                },
                {
                    ""display"": 1402725599000,
                    ""key"": 1402725599000
                },
                {
                    ""display"": 1402120799000,
                    ""key"": 1402120799000
                },
                {
                    ""display"": 1401515999000,
                    ""key"": 1401515999000
                },
                {
                    ""display"": 1400911199000,
                    ""key"": 1400911199000
                },
                {
                    ""display"": 1400306399000,
                    ""key"": 1400306399000
                },
                {
                    ""display"": 1399701599000,
                    ""key"": 1399701599000
                },
                {
                    ""display"": 1399096799000,
                    ""key"": 1399096799000
                }
            ],
            ""required"": true,
            ""type"": ""date"",
            ""validations"": []
        },
        {
            ""default"": 2147483647,
            ""displayName"": ""Return First"",
            ""isList"": false,
            ""name"": ""pageSize"",
            ""options"": [
                {
                    ""display"": ""10"",
                    ""key"": ""10""
                },
                {
                    ""display"": ""25"",
                    ""key"": ""25""
                },
                {
                    ""display"": ""50"",
                    ""key"": ""50""
                },
                {
                    ""display"": ""100"",
                    ""key"": ""100""
                },
                {
                    ""display"": ""500"",
                    ""key"": ""500""
                },
                {
                    ""display"": ""1000"",
                    ""key"": ""1000""
                }
            ],
            ""required"": false,
            ""type"": ""number"",
            ""validations"": [
                {
                    ""lowerBound"": 1,
                    ""message"": ""javax.validation.constraints.Min.message"",
                    ""type"": ""min""
                }
            ]
        },
        {
            ""default"": 1,
            ""displayName"": ""Page Number"",
            ""isList"": false,
            ""name"": ""pageNum"",
            ""required"": true,
            ""type"": ""number"",
            ""validations"": [
                {
                    ""lowerBound"": 1,
                    ""message"": ""javax.validation.constraints.Min.message"",
                    ""type"": ""min""
                }
            ]
        }
    ],
    ""queryBuilderParams"": [
        {
            ""display"": ""AO Personal Count"",
            ""subject"": ""onAutoShipInt"",
            ""type"": ""integer""
        },
        {
            ""display"": ""Country"",
            ""subject"": ""country"",
            ""type"": ""string""
        },
        {
            ""display"": ""Cancel Date"",
            ""subject"": ""cancelDt"",
            ""type"": ""long""
        },
        {
            ""display"": ""Volume Right"",
            ""subject"": ""volumeRight"",
            ""type"": ""double""
        },
        {
            ""display"": ""Sponsor Id"",
            ""subject"": ""sponsorId"",
            ""type"": ""long""
        },
        {
            ""display"": ""Rollover Left"",
            ""subject"": ""carryOverLeft"",
            ""type"": ""double""
        },
        {
            ""display"": ""Language"",
            ""subject"": ""language"",
            ""type"": ""string""
        },
        {
            ""display"": ""Title Date"",
            ""subject"": ""titleDate"",
            ""type"": ""date""
        },
        {
            ""display"": ""Sponsor Customer Id"",
            ""subject"": ""sponsorCustomerId"",
            ""type"": ""long""
        },
        {
            ""display"": ""Weeks Since App Date"",
            ""subject"": ""weeksSinceApplication"",
            ""type"": ""integer""
        },
        {
            ""display"": ""Email Address 2"",
            ""subject"": ""email2"",
            ""type"": ""string""
        },
        {
            ""display"": ""Customer Type"",
            ""subject"": ""customerType"",
            ""type"": ""string""
        },
        {
            ""display"": ""Progress Status"",
            ""subject"": ""progressStatus"",
            ""type"": ""string""
        },
        {
            ""display"": ""State/Prov"",
            ""subject"": ""state"",
            ""type"": ""string""
        },
        {
            ""display"": ""Right AO"",
            ""subject"": ""rightAutoOrder"",
            ""type"": ""double""
        },
        {
            ""display"": ""YTD Sponsored"",
            ""subject"": ""ytdSponsored"",
            ""type"": ""integer""
        },
        {
            ""display"": ""Phone Night"",
            ""subject"": ""phoneNight"",
            ""type"": ""string""
        },
        {
            ""display"": ""Zip/Postal Code"",
            ""subject"": ""zip"",
            ""type"": ""string""
        },
        {
            ""display"": ""Commission Period"",
            ""subject"": ""volumesPeriodEnd"",
            ""type"": ""long""
        },
        {
            ""display"": ""Estimated CVP"",
            ""subject"": ""estDollars"",
            ""type"": ""big_decimal""
        },
        {
            ""display"": ""Other Phone"",
            ""subject"": ""phoneOther"",
            ""type"": ""string""
        },
        {
            ""display"": ""Right Total"",
            ""subject"": ""rightTotal"",
            ""type"": ""double""
        },
        {
            ""display"": ""MTD Sponsored"",
            ""subject"": ""mtdSponsored"",
            ""type"": ""integer""
        },
        {
            ""display"": ""Last Check Date"",
            ""subject"": ""lastCheckDate"",
            ""type"": ""date""
        },
        {
            ""display"": ""% Home SVP"",
            ""subject"": ""pctHomeCvp"",
            ""type"": ""string""
        },
        {
            ""display"": ""Business Center"",
            ""subject"": ""businessCenterNum"",
            ""type"": ""string""
        },
        {
            ""display"": ""Qual Date"",
            ""subject"": ""qualificationDate"",
            ""type"": ""date""
        },
        {
            ""display"": ""PC Count"",
            ""subject"": ""pcCnt"",
            ""type"": ""integer""
        },
        {
            ""display"": ""Volume Left"",
            ""subject"": ""volumeLeft"",
            ""type"": ""double""
        },
        {
            ""display"": ""First Name"",
            ""subject"": ""firstName"",
            ""type"": ""string""
        },
        {
            ""display"": ""Next Auto Order Date"",
            ""subject"": ""nextAPO"",
            ""type"": ""long""
        },
        {
            ""display"": ""Leadership Bonus Date"",
            ""subject"": ""lbqDate"",
            ""type"": ""date""
        },
        {
            ""display"": ""Application Date"",
            ""subject"": ""applicationDate"",
            ""type"": ""date""
        },
        {
            ""display"": ""Status"",
            ""subject"": ""status"",
            ""type"": ""string""
        },
        {
            ""display"": ""Left AO"",
            ""subject"": ""leftAutoOrder"",
            ""type"": ""double""
        },
        {
            ""display"": ""Last Name"",
            ""subject"": ""lastName"",
            ""type"": ""string""
        },
        {
            ""display"": ""Placement"",
            ""subject"": ""sponsorBusCenter"",
            ""type"": ""string""
        },
        {
            ""display"": ""Rollover Right"",
            ""subject"": ""carryOverRight"",
            ""type"": ""double""
        },
        {
            ""display"": ""City"",
            ""subject"": ""city"",
            ""type"": ""string""
        },
        {
            ""display"": ""Left Total"",
            ""subject"": ""leftTotal"",
            ""type"": ""double""
        },
        {
            ""display"": ""Estimated CVP Sum"",
            ""subject"": ""estDollarsSum"",
            ""type"": ""integer""
        },
        {
            ""display"": ""Title"",
            ""subject"": ""titleCode"",
            ""type"": ""string""
        },
        {
            ""display"": ""On Auto Order"",
            ""subject"": ""onAutoShip"",
            ""type"": ""boolean""
        },
        {
            ""display"": ""Associate Count"",
            ""subject"": ""assocCnt"",
            ""type"": ""integer""
        },
        {
            ""display"": ""Tree Level"",
            ""subject"": ""treeLevel"",
            ""type"": ""integer""
        },
        {
            ""display"": ""Customer Id"",
            ""subject"": ""customerId"",
            ""type"": ""long""
        },
        {
            ""display"": ""Currency"",
            ""subject"": ""currency"",
            ""type"": ""string""
        },
        {
            ""display"": ""Auto Order Cancel Date"",
            ""subject"": ""autoshipCancelDate"",
            ""type"": ""date""
        },
        {
            ""display"": ""Business Center Index"",
            ""subject"": ""bcIndex"",
            ""type"": ""integer""
        },
        {
            ""display"": ""Auto Order Count"",
            ""subject"": ""numOnAPO"",
            ""type"": ""integer""
        },
        {
            ""display"": ""Email"",
            ""subject"": ""email"",
            ""type"": ""string""
        },
        {
            ""display"": ""Volume Needed"",
            ""subject"": ""pointsToCheck"",
            ""type"": ""double""
        },
        {
            ""display"": ""Side"",
            ""subject"": ""side"",
            ""type"": ""string""
        },
        {
            ""display"": ""PV Amount"",
            ""subject"": ""pvamt"",
            ""type"": ""double""
        },
        {
            ""display"": ""Executive"",
            ""subject"": ""execTitleFlag"",
            ""type"": ""boolean""
        },
        {
            ""display"": ""Address 2"",
            ""subject"": ""address2"",
            ""type"": ""string""
        },
        {
            ""display"": ""Address"",
            ""subject"": ""address1"",
            ""type"": ""string""
        },
        {
            ""display"": ""Mobile"",
            ""subject"": ""phoneMobile"",
            ""type"": ""string""
        },
        {
            ""display"": ""On Income Maximizer"",
            ""subject"": ""dlmAccess"",
            ""type"": ""integer""
        },
        {
            ""display"": ""% On Auto Order"",
            ""subject"": ""pctOnAPO"",
            ""type"": ""double""
        },
        {
            ""display"": ""Renewal Date"",
            ""subject"": ""renewalDate"",
            ""type"": ""date""
        },
        {
            ""display"": ""Estimated Auto Order Volume"",
            ""subject"": ""apoAmt"",
            ""type"": ""double""
        },
        {
            ""display"": ""Original Sponsor"",
            ""subject"": ""originalSponsor"",
            ""type"": ""long""
        },
        {
            ""display"": ""WTD Sponsored"",
            ""subject"": ""wtdSponsored"",
            ""type"": ""integer""
        },
        {
            ""display"": ""Next Auto Order Cycle"",
            ""subject"": ""apoCycle"",
            ""type"": ""integer""
        },
        {
            ""display"": ""Last Purchase Date"",
            ""subject"": ""lastInvoiceDt"",
            ""type"": ""long""
        },
        {
            ""display"": ""AO Start Date"",
            ""subject"": ""autoshipEntryDate"",
            ""type"": ""date""
        },
        {
            ""display"": ""Full Name"",
            ""subject"": ""distName"",
            ""type"": ""string""
        },
        {
            ""display"": ""Autoships On Hold"",
            ""subject"": ""autoshipOnHold"",
            ""type"": ""boolean""
        },
        {
            ""display"": ""Business Center Count"",
            ""subject"": ""bcCnt"",
            ""type"": ""integer""
        },
        {
            ""display"": ""Phone Day"",
            ""subject"": ""phoneDay"",
            ""type"": ""string""
        }
    ],
    ""queryBuilderTypeOptions"": [
        {
            ""options"": [
                {
                    ""display"": ""Equals"",
                    ""predicates"": 1,
                    ""verb"": ""equals""
                },
                {
                    ""display"": ""Not Equal"",
                    ""predicates"": 1,
                    ""verb"": ""notEquals""
                },
                {
                    ""display"": ""Starts With"",
                    ""predicates"": 1,
                    ""verb"": ""startsWith""
                },
                {
                    ""display"": ""Ends With"",
                    ""predicates"": 1,
                    ""verb"": ""endsWith""
                },
                {
                    ""display"": ""Contains"",
                    ""predicates"": 1,
                    ""verb"": ""contains""
                },
                {
                    ""display"": ""In"",
                    ""predicates"": -1,
                    ""verb"": ""in""
                },
                {
                    ""display"": ""Not In"",
                    ""predicates"": -1,
                    ""verb"": ""notIn""
                },
                {
                    ""display"": ""Does not exist"",
                    ""predicates"": 0,
                    ""verb"": ""null""
                },
                {
                    ""display"": ""Exists"",
                    ""predicates"": 0,
                    ""verb"": ""notNull""
                }
            ],
            ""type"": ""string""
        },
        {
            ""options"": [
                {
                    ""display"": ""Equals"",
                    ""predicates"": 1,
                    ""verb"": ""equals""
                },
                {
                    ""display"": ""Not Equal"",
                    ""predicates"": 1,
                    ""verb"": ""notEquals""
                },
                {
                    ""display"": ""In"",
                    ""predicates"": -1,
                    ""verb"": ""in""
                },
                {
                    ""display"": ""Not In"",
                    ""predicates"": -1,
                    ""verb"": ""notIn""
                },
                {
                    ""display"": ""Does not exist"",
                    ""predicates"": 0,
                    ""verb"": ""null""
                },
                {
                    ""display"": ""Exists"",
                    ""predicates"": 0,
                    ""verb"": ""notNull""
                }
            ],
            ""type"": ""percent""
        },
        {
            ""options"": [
                {
                    ""display"": ""Equals"",
                    ""predicates"": 1,
                    ""verb"": ""equals""
                },
                {
                    ""display"": ""Not Equal"",
                    ""predicates"": 1,
                    ""verb"": ""notEquals""
                },
                {
                    ""display"": ""Less Than"",
                    ""predicates"": 1,
                    ""verb"": ""lessThan""
                },
                {
                    ""display"": ""Greater Than"",
                    ""predicates"": 1,
                    ""verb"": ""greaterThan""
                },
                {
                    ""display"": ""Between"",
                    ""predicates"": 2,
                    ""verb"": ""between""
                },
                {
                    ""display"": ""In"",
                    ""predicates"": -1,
                    ""verb"": ""in""
                },
                {
                    ""display"": ""Not In"",
                    ""predicates"": -1,
                    ""verb"": ""notIn""
                },
                {
                    ""display"": ""Does not exist"",
                    ""predicates"": 0,
                    ""verb"": ""null""
                },
                {
                    ""display"": ""Exists"",
                    ""predicates"": 0,
                    ""verb"": ""notNull""
                }
            ],
            ""type"": ""integer""
        },
        {
            ""options"": [
                {
                    ""display"": ""Equals"",
                    ""predicates"": 1,
                    ""verb"": ""equals""
                },
                {
                    ""display"": ""Not Equal"",
                    ""predicates"": 1,
                    ""verb"": ""notEquals""
                },
                {
                    ""display"": ""Less Than"",
                    ""predicates"": 1,
                    ""verb"": ""lessThan""
                },
                {
                    ""display"": ""Greater Than"",
                    ""predicates"": 1,
                    ""verb"": ""greaterThan""
                },
                {
                    ""display"": ""Between"",
                    ""predicates"": 2,
                    ""verb"": ""between""
                },
                {
                    ""display"": ""In"",
                    ""predicates"": -1,
                    ""verb"": ""in""
                },
                {
                    ""display"": ""Not In"",
                    ""predicates"": -1,
                    ""verb"": ""notIn""
                },
                {
                    ""display"": ""Does not exist"",
                    ""predicates"": 0,
                    ""verb"": ""null""
                },
                {
                    ""display"": ""Exists"",
                    ""predicates"": 0,
                    ""verb"": ""notNull""
                }
            ],
            ""type"": ""long""
        },
        {
            ""options"": [
                {
                    ""display"": ""Equals"",
                    ""predicates"": 1,
                    ""verb"": ""equals""
                },
                {
                    ""display"": ""Not Equal"",
                    ""predicates"": 1,
                    ""verb"": ""notEquals""
                },
                {
                    ""display"": ""Less Than"",
                    ""predicates"": 1,
                    ""verb"": ""lessThan""
                },
                {
                    ""display"": ""Greater Than"",
                    ""predicates"": 1,
                    ""verb"": ""greaterThan""
                },
                {
                    ""display"": ""Between"",
                    ""predicates"": 2,
                    ""verb"": ""between""
                },
                {
                    ""display"": ""In"",
                    ""predicates"": -1,
                    ""verb"": ""in""
                },
                {
                    ""display"": ""Not In"",
                    ""predicates"": -1,
                    ""verb"": ""notIn""
                },
                {
                    ""display"": ""Does not exist"",
                    ""predicates"": 0,
                    ""verb"": ""null""
                },
                {
                    ""display"": ""Exists"",
                    ""predicates"": 0,
                    ""verb"": ""notNull""
                }
            ],
            ""type"": ""double""
        },
        {
            ""options"": [
                {
                    ""display"": ""Equals"",
                    ""predicates"": 1,
                    ""verb"": ""equals""
                },
                {
                    ""display"": ""Not Equal"",
                    ""predicates"": 1,
                    ""verb"": ""notEquals""
                },
                {
                    ""display"": ""Before"",
                    ""predicates"": 1,
                    ""verb"": ""before""
                },
                {
                    ""display"": ""After"",
                    ""predicates"": 1,
                    ""verb"": ""after""
                },
                {
                    ""display"": ""Between"",
                    ""predicates"": 2,
                    ""verb"": ""between""
                },
                {
                    ""display"": ""In"",
                    ""predicates"": -1,
                    ""verb"": ""in""
                },
                {
                    ""display"": ""Not In"",
                    ""predicates"": -1,
                    ""verb"": ""notIn""
                },
                {
                    ""display"": ""Does not exist"",
                    ""predicates"": 0,
                    ""verb"": ""null""
                },
                {
                    ""display"": ""Exists"",
                    ""predicates"": 0,
                    ""verb"": ""notNull""
                }
            ],
            ""type"": ""date""
        },
        {
            ""options"": [
                {
                    ""display"": ""Equals"",
                    ""predicates"": 1,
                    ""verb"": ""equals""
                },
                {
                    ""display"": ""Not Equal"",
                    ""predicates"": 1,
                    ""verb"": ""notEquals""
                },
                {
                    ""display"": ""Less Than"",
                    ""predicates"": 1,
                    ""verb"": ""lessThan""
                },
                {
                    ""display"": ""Greater Than"",
                    ""predicates"": 1,
                    ""verb"": ""greaterThan""
                },
                {
                    ""display"": ""Between"",
                    ""predicates"": 2,
                    ""verb"": ""between""
                },
                {
                    ""display"": ""In"",
                    ""predicates"": -1,
                    ""verb"": ""in""
                },
                {
                    ""display"": ""Not In"",
                    ""predicates"": -1,
                    ""verb"": ""notIn""
                },
                {
                    ""display"": ""Does not exist"",
                    ""predicates"": 0,
                    ""verb"": ""null""
                },
                {
                    ""display"": ""Exists"",
                    ""predicates"": 0,
                    ""verb"": ""notNull""
                }
            ],
            ""type"": ""float""
        },
        {
            ""options"": [
                {
                    ""display"": ""Equals"",
                    ""predicates"": 1,
                    ""verb"": ""equals""
                },
                {
                    ""display"": ""Not Equal"",
                    ""predicates"": 1,
                    ""verb"": ""notEquals""
                },
                {
                    ""display"": ""Less Than"",
                    ""predicates"": 1,
                    ""verb"": ""lessThan""
                },
                {
                    ""display"": ""Greater Than"",
                    ""predicates"": 1,
                    ""verb"": ""greaterThan""
                },
                {
                    ""display"": ""Between"",
                    ""predicates"": 2,
                    ""verb"": ""between""
                },
                {
                    ""display"": ""In"",
                    ""predicates"": -1,
                    ""verb"": ""in""
                },
                {
                    ""display"": ""Not In"",
                    ""predicates"": -1,
                    ""verb"": ""notIn""
                },
                {
                    ""display"": ""Does not exist"",
                    ""predicates"": 0,
                    ""verb"": ""null""
                },
                {
                    ""display"": ""Exists"",
                    ""predicates"": 0,
                    ""verb"": ""notNull""
                }
            ],
            ""type"": ""big_decimal""
        },
        {
            ""options"": [
                {
                    ""display"": ""Does not exist"",
                    ""predicates"": 0,
                    ""verb"": ""null""
                },
                {
                    ""display"": ""Exists"",
                    ""predicates"": 0,
                    ""verb"": ""notNull""
                },
                {
                    ""display"": ""is yes"",
                    ""predicates"": 0,
                    ""verb"": ""true""
                },
                {
                    ""display"": ""is no"",
                    ""predicates"": 0,
                    ""verb"": ""false""
                }
            ],
            ""type"": ""boolean""
        }
    ],
    ""visibleSheetColumns"": [
        ""businessCenterNum"",
        ""pvamt"",
        ""volumeLeft"",
        ""volumeRight"",
        ""carryOverLeft"",
        ""carryOverRight"",
        ""leftTotal"",
        ""rightTotal"",
        ""leftAutoOrder"",
        ""rightAutoOrder"",
        ""estDollars"",
        ""pctHomeCvp""
    ]
}
		";

        /// <summary>
        /// Holds one page of a report. document is a list of rows, and each row is a list of cells
        /// carrying type and v plus optional color, background-color and weight keys. Both rows
        /// have 14 cells that line up, in order, with the 14 names in visibleColumns; in the first
        /// row, for example, the second cell 9533714.001 is businessCenterNum and the third cell L
        /// is side. One cell also carries subReport and subReportParams. The paging fields are
        /// consistent: recordCount 239 at pageSize 2 gives numPages 120, the ceiling of 119.5.
        /// footer and summary are null, so any members mapped to them come back null.
        /// </summary>
        private const string JsonGetReportData = @"
{
    ""document"": [
        [
            {
                ""color"": ""GREEN"",
                ""type"": ""number"",
                ""v"": ""1. HCV""
            },
            {
                ""background-color"": ""PURPLE"",
                ""type"": ""string"",
                ""v"": ""9533714.001""
            },
            {
                ""color"": ""GREEN"",
                ""type"": ""string"",
                ""v"": ""L""
            },
            {
                ""type"": ""date"",
                ""v"": 1401429600000
            },
            {
                ""type"": ""number"",
                ""v"": 0
            },
            {
                ""type"": ""number"",
                ""v"": 5000
            },
            {
                ""type"": ""number"",
                ""v"": 5000
            },
            {
                ""type"": ""number"",
                ""v"": 0
            },
            {
                ""type"": ""number"",
                ""v"": 0
            },
            {
                ""type"": ""number"",
                ""v"": 5000
            },
            {
                ""type"": ""number"",
                ""v"": 5000
            },
            {
                ""type"": ""date"",
                ""v"": 1392706800000
            },
            {
                ""type"": ""boolean"",
                ""v"": true
            },
            {
                ""type"": ""boolean"",
                ""v"": false
            }
        ],
        [
            {
                ""color"": ""GREEN"",
                ""type"": ""number"",
                ""v"": ""2.. HCV""
            },
            {
                ""type"": ""string"",
                ""v"": ""9533714.002""
            },
            {
                ""color"": ""GREEN"",
                ""type"": ""string"",
                ""v"": ""L"",
                ""weight"": ""BOLD""
            },
            {
                ""color"": ""BLUE"",
                ""type"": ""date"",
                ""v"": 1401429600000,
                ""weight"": ""BOLD""
            },
            {
                ""color"": ""PINK"",
                ""type"": ""number"",
                ""v"": 0
            },
            {
                ""color"": ""RED"",
                ""type"": ""number"",
                ""v"": 2761
            },
            {
                ""subReport"": ""fourWeekCycleDetailReport"",
                ""subReportParams"": {
                    ""businessCenter"": ""78867.001"",
                    ""cycle"": ""cycle4"",
                    ""include"": ""both"",
                    ""pageSize"": 10,
                    ""side"": ""right""
                },
                ""type"": ""number"",
                ""v"": 2729
            },
            {
                ""type"": ""number"",
                ""v"": 0
            },
            {
                ""type"": ""number"",
                ""v"": 0
            },
            {
                ""type"": ""number"",
                ""v"": 2761
            },
            {
                ""type"": ""number"",
                ""v"": 2729
            },
            {
                ""type"": ""date"",
                ""v"": 1395381600000
            },
            {
                ""type"": ""boolean"",
                ""v"": false
            },
            {
                ""type"": ""boolean"",
                ""v"": true
            }
        ]
    ],
    ""endTime"": 1401808216086,
    ""entity"": ""SVpxRnhZMFFpWTBWRTJqMy9VMjg5NmNLc0FkWWVPYUsxUXkwQjNMeG5BNXhSd3piV3NTWWQzODlUc2NFWkZxUQ=="",
    ""footer"": null,
    ""generationTimeMillis"": 0,
    ""generationTimeNanos"": 222000,
    ""locale"": ""en"",
    ""numPages"": 120,
    ""pageNum"": 1,
    ""pageSize"": 2,
    ""recordCount"": 239,
    ""reportId"": 17794,
    ""reportName"": ""volumeReport"",
    ""reportParams"": {
        ""direction"": [
            ""asc""
        ],
        ""pageNum"": 1,
        ""pageSize"": 2,
        ""sort"": [
            ""firstName""
        ],
        ""startBusinessCenter"": [
            ""9533714.001""
        ],
        ""visibleColumns"": [
            ""treeLevel"",
            ""businessCenterNum"",
            ""side"",
            ""qualificationDate"",
            ""pvamt"",
            ""volumeLeft"",
            ""volumeRight"",
            ""carryOverLeft"",
            ""carryOverRight"",
            ""leftTotal"",
            ""rightTotal"",
            ""applicationDate"",
            ""autoshipOnHold"",
            ""onAutoShip""
        ]
    },
    ""sortColumns"": [
        ""firstName""
    ],
    ""sortDirections"": [
        ""asc""
    ],
    ""summary"": null,
    ""visibleColumns"": [
        ""treeLevel"",
        ""businessCenterNum"",
        ""side"",
        ""qualificationDate"",
        ""pvamt"",
        ""volumeLeft"",
        ""volumeRight"",
        ""carryOverLeft"",
        ""carryOverRight"",
        ""leftTotal"",
        ""rightTotal"",
        ""applicationDate"",
        ""autoshipOnHold"",
        ""onAutoShip""
    ]
}
";

        /// <summary>
        /// reportName, version and locale are accepted only to satisfy ITmanService and select
        /// nothing, so asking for several different reports returns the same parameter description
        /// each time. Under Newtonsoft.Json's default settings, JSON properties with no matching
        /// member on Parameter are skipped, and members with no JSON property keep their default
        /// values, so the literal may carry more than the model reads. The pageSize default of
        /// 2147483647 equals int.MaxValue.
        /// </summary>
        public IObservable<Parameter> GetReportParameter(string reportName, string version, string locale)
        {
            // The JSON is parsed while this method runs, before Observable.Return is reached, so a
            // malformed literal or a type mismatch throws a JsonException straight to the caller
            // of GetReportParameter instead of arriving as OnError on the sequence. Each call
            // parses again and builds a new Parameter graph, so edits a caller makes to one result
            // do not carry into the next call. All subscribers to a single returned observable,
            // however, receive that same instance.
            return Observable.Return(JsonConvert.DeserializeObject<Parameter>(JsonGetReportParameter));
        }

        /// <summary>
        /// reportPostParams is ignored like the other arguments. Its sort order, page number, page
        /// size and starting id have no effect, so the page returned always reports pageNum 1,
        /// pageSize 2 and an ascending sort on firstName, whatever was posted. Because the
        /// parameter is never dereferenced, passing null causes no error here.
        /// </summary>
        public IObservable<ReportData> GetReportData(string reportName, string version, string locale, PostParams reportPostParams)
        {
            // The cell values under v mix strings, integers and booleans, and some integers such
            // as 1401429600000 are larger than Int32 can hold. Parsing therefore succeeds only
            // while the matching ReportData members accept those JSON kinds; if they do not, the
            // exception is raised synchronously in this method, before any observable exists. On
            // success a new ReportData is built on every call and emitted once, followed by
            // completion.
            return Observable.Return(JsonConvert.DeserializeObject<ReportData>(JsonGetReportData));
        }
    }
}
