/*
 * Wraps the server's HTTP API for the client app, turning each call into one request whose status
 * code decides the result. Most readers first copy the current configs id from IAccountService
 * into a shared field and put it in the URL. The /club and /invoice routes also send the user's
 * bearer token, while /public routes add none of their own. A 401 on any request logs the user
 * out, and a 204 or other failure yields null or false. An exception inside the try block becomes
 * a browser alert through IJSRuntime instead of propagating. The save methods set the token on the
 * shared HttpClient's default headers, which later requests then carry too, and GetHomePage,
 * GetEvents, GetSponsors and SaveUserDetails each post a log entry through CreateLog before their
 * main request.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Linq.Expressions;
using System.Security.Claims;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using Microsoft.AspNetCore.Components;
using MudBlazor;
using Stealth.shared;
using Stealth.shared.Helpers;
using Stealth.shared.Models;
using Microsoft.JSInterop;
using static System.Net.WebRequestMethods;

namespace Stealth.app.Services
{
    public class DataService
    {
        /// <summary>
        /// Shared client for every call. The save methods replace its
        /// DefaultRequestHeaders.Authorization, and that header then goes out with every later
        /// request made through this instance, including the public GETs, until the next save sets
        /// it again.
        /// </summary>
        private readonly HttpClient _httpClient;
        /// <summary>
        /// Source of the configs id, the signed-in user's details id and the bearer token, and the
        /// logout that the request methods perform when the server answers 401.
        /// </summary>
        private IAccountService _accountService;
        /// <summary>
        /// Used only to raise browser alert dialogs when a request or its JSON decoding throws
        /// inside a try block; the method then returns its empty result instead of rethrowing.
        /// </summary>
        private IJSRuntime _jsr;
        /// <summary>
        /// Holds the configs id most recently read from the account service. Each method that puts
        /// it in a URL refreshes it first, so a value left over from an earlier call is never sent.
        /// </summary>
        int configsid;

        /// <summary>
        /// Keeps the three dependencies as given; no request is made until a method is called.
        /// </summary>
        public DataService(HttpClient httpClient, IAccountService accountService, IJSRuntime jsr)
        {
            _httpClient = httpClient;
            _accountService = accountService;
            _jsr = jsr;
        }
        /// <summary>
        /// Returns the homepage entries for the current configs id. The result is null on 401, 204,
        /// any other non-success status or an exception, so callers must handle null even though
        /// the declared type is non-nullable.
        /// </summary>
        public async Task<IEnumerable<VHomepage>> GetHomePage() 
        {
            // Refreshing the field at call time means the URL below uses the configs id that is
            // current now, not one left from a previous call.
            configsid = _accountService.GetConfigsID();
            IEnumerable<VHomepage>? lstHomePages = null;
            // The log post happens before the homepage request and outside the try block.
            // CreateLog handles its own failures, and a 401 there logs the user out while this
            // method still goes on to send its GET.
            int userdetailsid = await _accountService.GetUserDetailsID();
            await CreateLog(userdetailsid, "Home Page", "Requesting index");
            // Case-insensitive matching lets camelCase JSON from the server bind to the model's
            // PascalCase properties. The options object and its DateOnlyJsonConverter registration
            // are rebuilt on every call.
            JsonSerializerOptions jso = new JsonSerializerOptions { PropertyNameCaseInsensitive = true };
            jso.Converters.Add(new DateOnlyJsonConverter());
            try
            {
                // No Authorization header is added for /public routes, so the request carries only
                // whatever default header a previous save left on the shared client. For configs
                // id 3 the path is /public/homepage/3.
                var requestMsg = new HttpRequestMessage(HttpMethod.Get, "/public/homepage/"+configsid);
                var response = await _httpClient.SendAsync(requestMsg);
                // Status checks run in order: 401 logs out, 204 keeps null, then any other 2xx is
                // decoded. A 4xx or 5xx other than 401 falls through every branch and also yields
                // null.
                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    await _accountService.LogoutAsync();
                }
                else if (response.StatusCode == HttpStatusCode.NoContent)
                {
                    lstHomePages = null;
                }
                else if (response.IsSuccessStatusCode)
                {
                    // Decoding uses the options built above. A body that is not valid JSON for
                    // this type throws and lands in the catch block.
                    lstHomePages = await response.Content.ReadFromJsonAsync<IEnumerable<VHomepage>>(jso);
                }
            }
            catch (Exception ex)
            {
                // The alert text is a fixed prefix plus the exception message. After the alert the
                // method still returns normally, with the list left null.
                await _jsr.InvokeVoidAsync("alert", "Warning! Get Homepage API Exception "+ex.Message);
            }
            return lstHomePages;
        }
        /// <summary>
        /// Same request and status pattern as GetHomePage against /public/nicknames, but without
        /// writing a log entry first.
        /// </summary>
        public async Task<IEnumerable<VNicknames>> GetNicknames()
        {
            configsid = _accountService.GetConfigsID();
            IEnumerable<VNicknames>? nicknames = null;
            JsonSerializerOptions jso = new JsonSerializerOptions { PropertyNameCaseInsensitive = true };
            jso.Converters.Add(new DateOnlyJsonConverter());
            try
            {
                var requestMsg = new HttpRequestMessage(HttpMethod.Get, "/public/nicknames/"+configsid);
                var response = await _httpClient.SendAsync(requestMsg);
                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    await _accountService.LogoutAsync();
                }
                else if (response.StatusCode == HttpStatusCode.NoContent)
                {
                    nicknames = null;
                }
                else if (response.IsSuccessStatusCode)
                {
                    nicknames = await response.Content.ReadFromJsonAsync<IEnumerable<VNicknames>>(jso);
                }
            }
            catch (Exception ex)
            {
                await _jsr.InvokeVoidAsync("alert", "Warning! Get Nick Names Exception "+ex.Message);
            }
            return nicknames;
        }
        /// <summary>
        /// Same pattern as GetHomePage: logs an Events entry for the signed-in user, then fetches
        /// /public/events for the configs id.
        /// </summary>
        public async Task<IEnumerable<VEvents>> GetEvents()
        {
            configsid = _accountService.GetConfigsID();
            IEnumerable<VEvents>? events = null;
            int userdetailsid = await _accountService.GetUserDetailsID();
            await CreateLog(userdetailsid, "Events", "Requesting events");
            JsonSerializerOptions jso = new JsonSerializerOptions { PropertyNameCaseInsensitive = true };
            jso.Converters.Add(new DateOnlyJsonConverter());
            try
            {
                var requestMsg = new HttpRequestMessage(HttpMethod.Get, "/public/events/"+configsid);
                var response = await _httpClient.SendAsync(requestMsg);
                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    await _accountService.LogoutAsync();
                }
                else if (response.StatusCode == HttpStatusCode.NoContent)
                {
                    events = null;
                }
                else if (response.IsSuccessStatusCode)
                {
                    events = await response.Content.ReadFromJsonAsync<IEnumerable<VEvents>>(jso);
                }
            }
            catch (Exception ex)
            {
                await _jsr.InvokeVoidAsync("alert", "Warning! Get Events API Exception "+ex.Message);
            }
            return events;
        }
        /// <summary>
        /// Fetches the attendee rows for the configs id as one list, with no log entry and no token
        /// of its own.
        /// </summary>
        public async Task<IEnumerable<VEventattendees>> GetEventAttendees()
        {
            configsid = _accountService.GetConfigsID();
            IEnumerable<VEventattendees>? eventattendees = null;
            JsonSerializerOptions jso = new JsonSerializerOptions { PropertyNameCaseInsensitive = true };
            jso.Converters.Add(new DateOnlyJsonConverter());
            try
            {
                var requestMsg = new HttpRequestMessage(HttpMethod.Get, "/public/eventattendees/"+configsid);
                var response = await _httpClient.SendAsync(requestMsg);
                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    await _accountService.LogoutAsync();
                }
                else if (response.StatusCode == HttpStatusCode.NoContent)
                {
                    eventattendees = null;
                }
                else if (response.IsSuccessStatusCode)
                {
                    eventattendees = await response.Content.ReadFromJsonAsync<IEnumerable<VEventattendees>>(jso);
                }
            }
            catch (Exception ex)
            {
                await _jsr.InvokeVoidAsync("alert", "Warning! Get Event Attendees API Exception "+ex.Message);
            }
            return eventattendees;
        }
        /// <summary>
        /// Same public GET pattern for /public/versions, with no log entry written.
        /// </summary>
        public async Task<IEnumerable<shared.Models.Versions>> GetVersionHistory()
        {
            configsid = _accountService.GetConfigsID();
            IEnumerable<shared.Models.Versions>? vers = null;
            JsonSerializerOptions jso = new JsonSerializerOptions { PropertyNameCaseInsensitive = true };
            jso.Converters.Add(new DateOnlyJsonConverter());
            try
            {
                var requestMsg = new HttpRequestMessage(HttpMethod.Get, "/public/versions/"+configsid);
                var response = await _httpClient.SendAsync(requestMsg);
                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    await _accountService.LogoutAsync();
                }
                else if (response.StatusCode == HttpStatusCode.NoContent)
                {
                    vers = null;
                }
                else if (response.IsSuccessStatusCode)
                {
                    vers = await response.Content.ReadFromJsonAsync<IEnumerable<shared.Models.Versions>>(jso);
                }
            }
            catch (Exception ex)
            {
                await _jsr.InvokeVoidAsync("alert", "Warning! Get Version History API Exception "+ex.Message);
            }
            return vers;
        }
        /// <summary>
        /// Unlike the /public readers, this call attaches the current token to this one request
        /// only, so it leaves the shared client's default headers untouched.
        /// </summary>
        public async Task<IEnumerable<VFeedbacks>> GetFeedbacks()
        {
            configsid = _accountService.GetConfigsID();
            IEnumerable<VFeedbacks>? feedbacks = null;
            JsonSerializerOptions jso = new JsonSerializerOptions { PropertyNameCaseInsensitive = true };
            jso.Converters.Add(new DateOnlyJsonConverter());
            try
            {
                var requestMsg = new HttpRequestMessage(HttpMethod.Get, "/club/feedbacks/"+configsid);
                // The token is fetched fresh for each call and joined to a "Bearer " prefix. If
                // the server rejects it with 401, the branch below logs the user out.
                requestMsg.Headers.Add("Authorization", "Bearer " + await _accountService.GetToken());
                var response = await _httpClient.SendAsync(requestMsg);
                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    await _accountService.LogoutAsync();
                }
                else if (response.StatusCode == HttpStatusCode.NoContent)
                {
                    feedbacks = null;
                }
                else if (response.IsSuccessStatusCode)
                {
                    feedbacks = await response.Content.ReadFromJsonAsync<IEnumerable<VFeedbacks>>(jso);
                }
            }
            catch (Exception ex)
            {
                await _jsr.InvokeVoidAsync("alert", "Warning! Get Feedback API Exception "+ex.Message);
            }
            return feedbacks;
        }
        public async Task<IEnumerable<VSponsors>> GetSponsors()
        {
            configsid = _accountService.GetConfigsID();
            IEnumerable<VSponsors>? sponsors = null;
            int userdetailsid = await _accountService.GetUserDetailsID();
            await CreateLog(userdetailsid, "Sponsors", "Requesting sponsors");
            JsonSerializerOptions jso = new JsonSerializerOptions { PropertyNameCaseInsensitive = true };
            jso.Converters.Add(new DateOnlyJsonConverter());
            try
            {
                var requestMsg = new HttpRequestMessage(HttpMethod.Get, "/public/sponsors/"+configsid);
                var response = await _httpClient.SendAsync(requestMsg);
                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    await _accountService.LogoutAsync();
                }
                else if (response.StatusCode == HttpStatusCode.NoContent)
                {
                    sponsors = null;
                }
                else if (response.IsSuccessStatusCode)
                {
                    sponsors = await response.Content.ReadFromJsonAsync<IEnumerable<VSponsors>>(jso);
                }
            }
            catch (Exception ex)
            {
                await _jsr.InvokeVoidAsync("alert", "Warning! Get Sponsors API Exception "+ex.Message);
            }
            return sponsors;
        }
        /// <summary>
        /// Fetches one member by the userdetailsid argument rather than by configs id, so the
        /// configs id refreshed on the next line never enters the URL. For userdetailsid 12 the
        /// path is /club/userdetail/12.
        /// </summary>
        public async Task<shared.Models.Userdetails> GetUserDetails(int userdetailsid)
        {
            configsid = _accountService.GetConfigsID();
            shared.Models.Userdetails userdetails = null;
            JsonSerializerOptions jso = new JsonSerializerOptions { PropertyNameCaseInsensitive = true };
            jso.Converters.Add(new DateOnlyJsonConverter());
            try
            {
                var requestMsg = new HttpRequestMessage(HttpMethod.Get, "/club/userdetail/"+userdetailsid);
                requestMsg.Headers.Add("Authorization", "Bearer " + await _accountService.GetToken());
                var response = await _httpClient.SendAsync(requestMsg);
                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    await _accountService.LogoutAsync();
                }
                else if (response.StatusCode == HttpStatusCode.NoContent)
                {
                    userdetails = null;
                }
                else if (response.IsSuccessStatusCode)
                {
                    userdetails = await response.Content.ReadFromJsonAsync<shared.Models.Userdetails>(jso);
                }
            }
            catch (Exception ex)
            {
                await _jsr.InvokeVoidAsync("alert", "Warning! Get User API Exception "+ex.Message);
            }
            return userdetails;
        }
        /// <summary>
        /// Overload with no argument. It returns the list of member records for the current configs
        /// id from the plural /club/userdetails route, with the token attached to this request.
        /// </summary>
        public async Task<IEnumerable<shared.Models.Userdetails>> GetUserDetails()
        {
            configsid = _accountService.GetConfigsID();
            IEnumerable<shared.Models.Userdetails> userdetails = null;
            JsonSerializerOptions jso = new JsonSerializerOptions { PropertyNameCaseInsensitive = true };
            jso.Converters.Add(new DateOnlyJsonConverter());
            try
            {
                var requestMsg = new HttpRequestMessage(HttpMethod.Get, "/club/userdetails/"+configsid);
                requestMsg.Headers.Add("Authorization", "Bearer " + await _accountService.GetToken());
                var response = await _httpClient.SendAsync(requestMsg);
                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    await _accountService.LogoutAsync();
                }
                else if (response.StatusCode == HttpStatusCode.NoContent)
                {
                    userdetails = null;
                }
                else if (response.IsSuccessStatusCode)
                {
                    userdetails = await response.Content.ReadFromJsonAsync<IEnumerable<shared.Models.Userdetails>>(jso);
                }
            }
            catch (Exception ex)
            {
                await _jsr.InvokeVoidAsync("alert", "Warning! Get Users API Exception "+ex.Message);
            }
            return userdetails;
        }
        /// <summary>
        /// Reads the log rows for the configs id through the /club/logs route, with the token
        /// attached to this request; null on any failure.
        /// </summary>
        public async Task<IEnumerable<shared.Models.VUserlogs>> GetUserLogs()
        {
            configsid = _accountService.GetConfigsID();
            IEnumerable<shared.Models.VUserlogs> vuserlogs = null;
            JsonSerializerOptions jso = new JsonSerializerOptions { PropertyNameCaseInsensitive = true };
            jso.Converters.Add(new DateOnlyJsonConverter());
            try
            {
                var requestMsg = new HttpRequestMessage(HttpMethod.Get, "/club/logs/"+configsid);
                requestMsg.Headers.Add("Authorization", "Bearer " + await _accountService.GetToken());
                var response = await _httpClient.SendAsync(requestMsg);
                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    await _accountService.LogoutAsync();
                }
                else if (response.StatusCode == HttpStatusCode.NoContent)
                {
                    vuserlogs = null;
                }
                else if (response.IsSuccessStatusCode)
                {
                    vuserlogs = await response.Content.ReadFromJsonAsync<IEnumerable<VUserlogs>>(jso);
                }
            }
            catch (Exception ex)
            {
                await _jsr.InvokeVoidAsync("alert", "Warning! Get User Logs API Exception "+ex.Message);
            }
            return vuserlogs;
        }
        /// <summary>
        /// Fetches one sponsor by id with a per-request token. Unlike the list readers, it neither
        /// reads nor refreshes configsid.
        /// </summary>
        public async Task<shared.Models.Sponsors> GetSponsor(int sponsorid)
        {
            shared.Models.Sponsors sponsor = null;
            JsonSerializerOptions jso = new JsonSerializerOptions { PropertyNameCaseInsensitive = true };
            jso.Converters.Add(new DateOnlyJsonConverter());
            try
            {
                var requestMsg = new HttpRequestMessage(HttpMethod.Get, "/club/sponsor/" + sponsorid);
                requestMsg.Headers.Add("Authorization", "Bearer " + await _accountService.GetToken());
                var response = await _httpClient.SendAsync(requestMsg);
                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    await _accountService.LogoutAsync();
                }
                else if (response.StatusCode == HttpStatusCode.NoContent)
                {
                    sponsor = null;
                }
                else if (response.IsSuccessStatusCode)
                {
                    sponsor = await response.Content.ReadFromJsonAsync<shared.Models.Sponsors>(jso);
                }
            }
            catch (Exception ex)
            {
                await _jsr.InvokeVoidAsync("alert", "Warning! Get Sponsors API Exception "+ex.Message);
            }
            return sponsor;
        }
        /// <summary>
        /// Posts the sponsor as JSON and returns the server's copy of it. The result is null on
        /// 204, 401, any other failure or an exception.
        /// </summary>
        public async Task<shared.Models.Sponsors> SaveSponsor(shared.Models.Sponsors spn)
        {

            shared.Models.Sponsors newspn = null;
            JsonSerializerOptions jso = new JsonSerializerOptions { PropertyNameCaseInsensitive = true };
            jso.Converters.Add(new DateOnlyJsonConverter());
            // Serialization happens before the try block, so an exception from it reaches the
            // caller instead of producing an alert.
            string json = System.Text.Json.JsonSerializer.Serialize(spn, jso);
            try
            {
                // The token is placed on the shared client's default headers rather than on one
                // request, so it stays attached to every later call through this HttpClient until
                // replaced.
                _httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("bearer", await _accountService.GetToken());
                var httpContent = new StringContent(json, Encoding.UTF8, "application/json");
                // The route ends with the acting user's own details id, not the sponsor's id, so
                // the sponsor itself is identified only by the JSON body. With user details id 7
                // the post goes to /club/sponsor/7.
                var response = await _httpClient.PostAsync("/club/sponsor/"+await _accountService.GetUserDetailsID(), httpContent);
                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    await _accountService.LogoutAsync();
                }
                else if (response.StatusCode == HttpStatusCode.NoContent)
                {
                    newspn = null;
                }
                else if (response.IsSuccessStatusCode)
                    newspn = await response.Content.ReadFromJsonAsync<shared.Models.Sponsors>(jso);
            }
            catch (Exception ex)
            {
                await _jsr.InvokeVoidAsync("alert", "Warning! Save Sponsor Exception "+ex.Message);
                // Makes the exception result explicit; it equals the null that newspn holds when
                // the post or decoding throws.
                return null;
            }
            return newspn;
        }
        /// <summary>
        /// Same single-record GET as GetSponsor, for /club/event/{eventid}, with a per-request
        /// token and no configs id.
        /// </summary>
        public async Task<shared.Models.Events> GetEvent(int eventid)
        {
            shared.Models.Events evnt = null;
            JsonSerializerOptions jso = new JsonSerializerOptions { PropertyNameCaseInsensitive = true };
            jso.Converters.Add(new DateOnlyJsonConverter());
            try
            {
                var requestMsg = new HttpRequestMessage(HttpMethod.Get, "/club/event/" + eventid);
                requestMsg.Headers.Add("Authorization", "Bearer " + await _accountService.GetToken());
                var response = await _httpClient.SendAsync(requestMsg);
                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    await _accountService.LogoutAsync();
                }
                else if (response.StatusCode == HttpStatusCode.NoContent)
                {
                    evnt = null;
                }
                else if (response.IsSuccessStatusCode)
                {
                    evnt = await response.Content.ReadFromJsonAsync<shared.Models.Events>(jso);
                }
            }
            catch (Exception ex)
            {
                await _jsr.InvokeVoidAsync("alert", "Warning! Get Event API Exception "+ex.Message);
            }
            return evnt;
        }
        /// <summary>
        /// Same save pattern as SaveSponsor: the token goes on the shared client's default headers,
        /// the body is sent as JSON, and the route ends with the acting user's details id. The
        /// result is the event returned by the server, or null.
        /// </summary>
        public async Task<shared.Models.Events> SaveEvent(shared.Models.Events evt)
        {

            shared.Models.Events newevt = null;
            JsonSerializerOptions jso = new JsonSerializerOptions { PropertyNameCaseInsensitive = true };
            jso.Converters.Add(new DateOnlyJsonConverter());
            string json = System.Text.Json.JsonSerializer.Serialize(evt, jso);
            try
            {
                _httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("bearer", await _accountService.GetToken());
                var httpContent = new StringContent(json, Encoding.UTF8, "application/json");
                var response = await _httpClient.PostAsync("/club/event/"+await _accountService.GetUserDetailsID(), httpContent);
                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    await _accountService.LogoutAsync();
                }
                else if (response.StatusCode == HttpStatusCode.NoContent)
                {
                    newevt = null;
                }
                else if (response.IsSuccessStatusCode)
                    newevt = await response.Content.ReadFromJsonAsync<shared.Models.Events>(jso);
            }
            catch (Exception ex)
            {
                await _jsr.InvokeVoidAsync("alert", "Warning! Save Event email Update Exception "+ex.Message);
                return null;
            }
            return newevt;
        }
        /// <summary>
        /// Writes one log entry and returns true in every case: when the post succeeds, when it
        /// gets a non-success status and when it throws. Its result therefore cannot be used to
        /// detect failure.
        /// </summary>
        public async Task<bool> CreateLog(int userdetailsid, string logtype, string details)
        {
            LogModel lm = new LogModel();
            lm.userdetailsid = userdetailsid;
            lm.logtype = logtype;
            lm.details = details;
            // The configs id is read here rather than passed in, so each entry is stamped with the
            // configuration current at the moment of logging.
            lm.configsid = _accountService.GetConfigsID();
            try
            {
                // PostAsJsonAsync uses its default web serializer options, not the options built
                // in the other methods. It adds no Authorization header of its own, so only a
                // default header left by an earlier save goes with it.
                var response = await _httpClient.PostAsJsonAsync("/auth/log", lm);
                // Only 401 is acted on; any other failed status is ignored without an alert.
                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    await _accountService.LogoutAsync();
                }
            }
            catch (Exception ex)
            {
                await _jsr.InvokeVoidAsync("alert", "Warning! Create Log Exception "+ex.Message);
            }
            return true;
        }
        /// <summary>
        /// Posts feedback and returns true only for a 2xx status other than 204. A 204, a 401
        /// (after logout), any other status and an exception all give false.
        /// </summary>
        public async Task<bool> SaveFeedback(shared.Models.Feedbacks fb)
        {
            JsonSerializerOptions jso = new JsonSerializerOptions { PropertyNameCaseInsensitive = true };
            jso.Converters.Add(new DateOnlyJsonConverter());
            string json = System.Text.Json.JsonSerializer.Serialize(fb, jso);
            try
            {
                _httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("bearer", await _accountService.GetToken());
                var httpContent = new StringContent(json, Encoding.UTF8, "application/json");
                // As with the other saves, the path carries the acting user's details id rather
                // than anything taken from the feedback object.
                var response = await _httpClient.PostAsync("/club/feedback/"+await _accountService.GetUserDetailsID(), httpContent);
                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    await _accountService.LogoutAsync();
                    return false;
                }
                else if (response.StatusCode == HttpStatusCode.NoContent)
                    return false;
                else if (response.IsSuccessStatusCode)
                    return true;
            }
            catch (Exception ex)
            {
                await _jsr.InvokeVoidAsync("alert", "Warning! Save Feedback Exception "+ex.Message);
                return false;
            }
            // Reached when the status is neither 401 nor 2xx, for example 400 or 500.
            return false;
        }
        /// <summary>
        /// Logs a Member update entry for the acting user before the save, then posts the edited
        /// record to /club/userdetails with no id in the path. The log entry is written even if the
        /// save that follows fails.
        /// </summary>
        public async Task<shared.Models.Userdetails> SaveUserDetails(shared.Models.Userdetails ud)
        {
            configsid = _accountService.GetConfigsID();

            // me identifies the signed-in user, not necessarily the record in ud. The log text
            // joins the edited record's nickname and email with " - ", so nickname Sam gives a
            // text starting "Sam - ".
            int me = await _accountService.GetUserDetailsID();
            await CreateLog(me, "Member update", ud.Nickname + " - " + ud.Email);

            shared.Models.Userdetails newuserdetails = null;
            JsonSerializerOptions jso = new JsonSerializerOptions { PropertyNameCaseInsensitive = true };
            jso.Converters.Add(new DateOnlyJsonConverter());
            string json = System.Text.Json.JsonSerializer.Serialize(ud, jso);
            try
            {
                _httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("bearer", await _accountService.GetToken());
                var httpContent = new StringContent(json, Encoding.UTF8, "application/json");
                var response = await _httpClient.PostAsync("/club/userdetails", httpContent);
                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    await _accountService.LogoutAsync();
                }
                else if (response.StatusCode == HttpStatusCode.NoContent)
                {
                    newuserdetails = null;
                }
                else if (response.IsSuccessStatusCode)
                    newuserdetails = await response.Content.ReadFromJsonAsync<shared.Models.Userdetails>(jso);
            }
            catch (Exception ex)
            {
                await _jsr.InvokeVoidAsync("alert", "Warning! Save Userdetails Update Exception "+ex.Message);
                return null;
            }
            return newuserdetails;
        }
        /// <summary>
        /// Returns a single about record, not a list, for the current configs id. The public route
        /// gets no token of its own.
        /// </summary>
        public async Task<VAbouts> GetAbouts()
        {
            VAbouts abouts = null;
            configsid = _accountService.GetConfigsID();
            JsonSerializerOptions jso = new JsonSerializerOptions { PropertyNameCaseInsensitive = true };
            jso.Converters.Add(new DateOnlyJsonConverter());
            try
            {
                var requestMsg = new HttpRequestMessage(HttpMethod.Get, "/public/abouts/"+configsid);
                var response = await _httpClient.SendAsync(requestMsg);
                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    await _accountService.LogoutAsync();
                }
                else if (response.StatusCode == HttpStatusCode.NoContent)
                {
                    abouts = null;
                }
                else if (response.IsSuccessStatusCode)
                {
                    abouts = await response.Content.ReadFromJsonAsync<VAbouts>(jso);
                }
            }
            catch (Exception ex)
            {
                await _jsr.InvokeVoidAsync("alert", "Warning! Get Abouts API Exception "+ex.Message);
            }
            return abouts;
        }
        /// <summary>
        /// Reads the configuration record for the current configs id from the /invoice route, with
        /// a token attached to this request; the result is null on any failure.
        /// </summary>
        public async Task<shared.Models.Configs> GetSettings()
        {
            shared.Models.Configs configs = null;
            configsid = _accountService.GetConfigsID();
            JsonSerializerOptions jso = new JsonSerializerOptions { PropertyNameCaseInsensitive = true };
            jso.Converters.Add(new DateOnlyJsonConverter());
            try
            {
                var requestMsg = new HttpRequestMessage(HttpMethod.Get, "/invoice/configs/"+configsid);
                requestMsg.Headers.Add("Authorization", "Bearer " + await _accountService.GetToken());
                var response = await _httpClient.SendAsync(requestMsg);
                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    await _accountService.LogoutAsync();
                }
                else if (response.StatusCode == HttpStatusCode.NoContent)
                {
                    configs = null;
                }
                else if (response.IsSuccessStatusCode)
                {
                    configs = await response.Content.ReadFromJsonAsync<shared.Models.Configs>(jso);
                }
            }
            catch (Exception ex)
            {
                await _jsr.InvokeVoidAsync("alert", "Warning! Get Settings API Exception "+ex.Message);
            }
            return configs;
        }
        /// <summary>
        /// Returns a status string instead of throwing: "Access Denied" on 401, "No Content" on
        /// 204, and "OK" when the decoded TokenModel has success set. When success is false it
        /// returns the server's message, and any other status or an exception gives "Error".
        /// </summary>
        public async Task<string> SaveRegister(RegisterModel cf)
        {
            try
            {
                // Registration sends no token of its own, and the model is serialized with
                // PostAsJsonAsync's default options.
                var response = await _httpClient.PostAsJsonAsync("/auth/register", cf);
                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    await _accountService.LogoutAsync();
                    return "Access Denied";
                }
                else if (response.StatusCode == HttpStatusCode.NoContent)
                    return "No Content";
                else if (response.IsSuccessStatusCode)
                {
                    // No options are passed here, so the web defaults apply, and they already
                    // match property names case-insensitively.
                    var res = await response.Content.ReadFromJsonAsync<shared.TokenModel>();
                    if (res.success == false)
                        return res.message;
                    else
                        return "OK";
                }
            }
            catch (Exception ex)
            {
                await _jsr.InvokeVoidAsync("alert", "Warning! Registration Exception "+ex.Message);
            }
            // Reached after a 4xx or 5xx other than 401, and after the catch block's alert.
            return "Error";
        }
        /// <summary>
        /// Posts one attendance record and returns true only for a 2xx status other than 204.
        /// Unlike the other saves, the route carries no id, so the server gets only the JSON body
        /// and the token.
        /// </summary>
        public async Task<bool> AttendingEvent(Eventattendees ud)
        {
            JsonSerializerOptions jso = new JsonSerializerOptions { PropertyNameCaseInsensitive = true };
            jso.Converters.Add(new DateOnlyJsonConverter());
            
            string json = System.Text.Json.JsonSerializer.Serialize(ud, jso);
            try
            {
                _httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("bearer", await _accountService.GetToken());
                var httpContent = new StringContent(json, Encoding.UTF8, "application/json");
                var response = await _httpClient.PostAsync("/club/attending", httpContent);
                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    await _accountService.LogoutAsync();
                    return false;
                }
                else if (response.StatusCode == HttpStatusCode.NoContent)
                    return false;
                else if (response.IsSuccessStatusCode)
                    return true;
            }
            catch (Exception ex)
            {
                await _jsr.InvokeVoidAsync("alert", "Warning! Attending Event Exception "+ex.Message);
                return false;
            }
            return false;
        }
        /// <summary>
        /// Parses with int.TryParse, which uses the current culture and allows surrounding
        /// whitespace. "42" gives 42 and " 7 " gives 7, while "abc", null or "2147483648" (one past
        /// int.MaxValue) give null.
        /// </summary>
        public int? ToNullableInt(string s)
        {
            int i;
            if (int.TryParse(s, out i)) return i;
            return null;
        }
        /// <summary>
        /// Maps the sbyte flag to bool, and only exactly 1 is true. Null becomes 0 and so false,
        /// and any other value such as 2 or -1 is also false.
        /// </summary>
        public bool ToBool(sbyte? s)
        {
            int v = s ?? 0;
            if (v == 1)
                return true;
            else
                return false;
        }
        /// <summary>
        /// Inverse of ToBool for the two values it treats as meaningful: true becomes 1 and false
        /// becomes 0, so ToBool(ToSbyte(x)) returns x.
        /// </summary>
        public sbyte ToSbyte(bool s)
        {
            if (s)
                return 1;
            else
                return 0;
        }
    }
    
}
