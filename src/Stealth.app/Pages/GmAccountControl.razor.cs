/*
 * Code-behind for a page open only to the "super" role that loads every user's details and lets an
 * admin role and a disabled flag be toggled per user. OnParametersSetAsync fills lstUserDetails
 * from DataService. Each toggle handler finds the matching entry in that list by Id, flips one
 * field on it in place, and then persists that entry through SaveUserDetails.
 */
using Stealth.shared.Models;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using MudBlazor;
using Microsoft.JSInterop;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;
using Stealth.app.Services;
using Blazored.LocalStorage;


namespace Stealth.app.Pages
{
    [Authorize(Roles = "super")]
    [Route("/gmaccounts")]
    [Layout(typeof(Shared.MainLayout))]
    public partial class GmAccountControl
    {
        [Inject]
        NavigationManager NavManager { get; set; }
        [Inject]
        IDialogService DialogService { get; set; }

        [Inject]
        IJSRuntime jsr { get; set; }
        [Inject]
        ISnackbar Snackbar { get; set; }

        [Inject]
        DataService _ds { get; set; }

        IEnumerable<VUserlogs> vuserlogs;
        IEnumerable<Userdetails> userdetails;
        /// <summary>
        /// List form of userdetails whose entries the toggle handlers change in place before saving
        /// them.
        /// </summary>
        List<Userdetails> lstUserDetails;

        protected override async Task OnParametersSetAsync()
        {
            userdetails = await _ds.GetUserDetails();
            lstUserDetails = userdetails.ToList();
        }

        public string isAdmin { get; set; }
        /// <summary>
        /// Flips Role between "admin" and "user". Any role other than "admin", including "super",
        /// becomes "admin".
        /// </summary>
        private async void AdminChecked(Userdetails userdetails)
        {
            Userdetails d = lstUserDetails.FirstOrDefault(e => e.Id == userdetails.Id);
            if (d.Role == "admin")
            {
                d.Role = "user";
            }
            else
            {
                d.Role = "admin";
            }
            await _ds.SaveUserDetails(d);
        }
        /// <summary>
        /// Treats Isdisabled as a 0/1 flag. 1 becomes 0, and any other value, for example 0 or 2,
        /// becomes 1.
        /// </summary>
        private async void DisabledChecked(Userdetails userdetails)
        {
            Userdetails d = lstUserDetails.FirstOrDefault(e => e.Id == userdetails.Id);
            if (d.Isdisabled == 1)
            {
                d.Isdisabled = 0;
            }
            else
            {
                d.Isdisabled = 1;
            }
            await _ds.SaveUserDetails(d);
        }

    }
}
