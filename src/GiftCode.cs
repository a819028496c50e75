/*
 * Sends the gift code the player typed to a web service and credits gems from its reply. The
 * callback only stores the amount and message and raises requestFinished; Update then applies
 * them, shows the message and fires requestFinishedEvent.
 */
using BestHTTP;
using SimpleJSON;
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class GiftCode : MonoBehaviour {


    public GameData gameData;
    public Text inputField;
    public Text messageText;

    [SerializeField]
    private string productUUID;

    [SerializeField]
    private string jsonData; // Request POST data


    private int valueGiftCode;
    private string message;
    private bool requestFinished;
    public UnityEvent requestFinishedEvent;

   
    void Update() {
        if (requestFinished) {
            // valueGiftCode is zero unless the reply had status 1, and it is reset below so each
            // reply credits only once.
            gameData.TotalGem +=  valueGiftCode;
            messageText.text = message;
            messageText.gameObject.SetActive(true);
            requestFinishedEvent.Invoke();
            valueGiftCode = 0;
            requestFinished = false;
        }
    }

    public void SendRequest() {
        HTTPRequest request = new HTTPRequest(new Uri("http://api.giftcode.example/v1/giftcode"), HTTPMethods.Post, OnRequestFinished);
        

           request.SetHeader("Content-Type", "application/json; charset=UTF-8");
           // The body is jsonData followed by the trimmed, upper-cased code and a closing quote
           // and brace, e.g. " ab12 " is sent as AB12.
           request.RawData = System.Text.Encoding.UTF8.GetBytes(this.jsonData + inputField.text.Trim().ToUpper() + "\"}");
           request.Send();
    }


    void OnRequestFinished(HTTPRequest request, HTTPResponse response) {
        // A failed request has no response; its error is shown instead.
        if (response != null) ReadJSonData(response.DataAsText.ToString());
        else message = request.Exception != null ? request.Exception.Message : request.State.ToString();
        requestFinished = true;
    }

    void ReadJSonData(string jsondata) {
        var N = JSON.Parse(jsondata);
        int value = N["status"].AsInt;
        // Status 1 sets the amount and message, 0 sets only the message, and any other status
        // changes neither.
        if (value == 1) {
            valueGiftCode = N["value"].AsInt;
            message = "" + N["message"] + " " + N["cost"] + N["currency_code"];
           
        } else if (value == 0) {
            message = "" + N["message"];
        }
    }


}
