// Stands in for iOS's native side of ApplePay.cs (StoreKit) and LocalPush.cs (local notifications): prints each call
#include <stdio.h>

typedef void (*PayResultCallback)(const char *goodID, int flag);

void initPay(PayResultCallback callBack)
{
    printf("[ios] initPay\n");
    fflush(stdout);
}

void pay(const char *goodID, PayResultCallback callBack)
{
    printf("[ios] pay %s\n", goodID);
    fflush(stdout);
    callBack(goodID, 0);
}

void restorePay(PayResultCallback callBack)
{
    printf("[ios] restorePay\n");
    fflush(stdout);
    callBack("", 0);
}

void registerLocalNotification(int seconds, const char *message)
{
    printf("[ios] notification in %d s: %s\n", seconds, message);
    fflush(stdout);
}

void cancelLocalNotification(void)
{
    printf("[ios] notifications cancelled\n");
    fflush(stdout);
}
